/*
 * XML-serializable holder for one file's stream details. MediaType is never read from or written
 * to XML.
 */
using System.Xml.Serialization;

namespace Assets.Scripts.Helpers.AnalyseHelpers
{
    [System.Serializable()]
    public class FileInfo
    {
        [XmlElement("streamdetails")]
        public StreamDetails StreamDetails;

        [XmlIgnore] public string MediaType;
    }
}
