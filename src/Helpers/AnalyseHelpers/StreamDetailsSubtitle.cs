/*
 * XML model of one subtitle stream, holding only its language text.
 */
using System.Xml.Serialization;

namespace Assets.Scripts.Helpers.AnalyseHelpers
{
    public class StreamDetailsSubtitle
    {
        [XmlElement("language")]
        public string Language;
    }
}
