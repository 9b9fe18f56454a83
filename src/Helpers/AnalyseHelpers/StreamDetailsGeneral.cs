/*
 * XML model of a file's general tags such as album, track name and position, performer, genre,
 * year and comment, all kept as strings. Format is marked XmlIgnore, so it never comes from or
 * goes to XML and can only be set in code.
 */
using System.Xml.Serialization;

namespace Assets.Scripts.Helpers.AnalyseHelpers
{
    [System.Serializable()]
    public class StreamDetailsGeneral
    {
        [XmlElement("album")]
        public string Album;

        [XmlElement("trackname")]
        public string TrackName;

        [XmlElement("tracknameposition")]
        public string TrackNamePosition;

        [XmlElement("duration")]
        public string Duration;

        [XmlElement("performer")]
        public string Performer;

        [XmlElement("genre")]
        public string Genre;

        [XmlElement("year")]
        public string Year; 

        [XmlElement("comment")]
        public string Comment;

        [XmlElement("coverData")]
        public string CoverData;

        [XmlIgnore]
        public string Format;
    }
}
