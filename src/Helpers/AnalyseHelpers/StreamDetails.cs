/*
 * XML model that groups a file's streams. Each repeated audio, subtitle, video or general element
 * becomes one list entry. The lists start empty, so a missing element leaves an empty list rather
 * than null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Assets.Scripts.Helpers.AnalyseHelpers
{
    [System.Serializable()]
    public class StreamDetails
    {
        [XmlElement("audio")]
        public List<StreamDetailsAudio> Audios = new List<StreamDetailsAudio>();

        [XmlElement("subtitle")]
        public List<StreamDetailsSubtitle> Subtitles = new List<StreamDetailsSubtitle>();

        [XmlElement("video")]
        public List<StreamDetailsVideo> Videos = new List<StreamDetailsVideo>();

        [XmlElement("general")]
        public List<StreamDetailsGeneral> General = new List<StreamDetailsGeneral>();
    }
}
