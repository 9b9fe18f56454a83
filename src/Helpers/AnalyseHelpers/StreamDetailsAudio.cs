/*
 * XML model of one audio stream. Every field is a string mapped to a child element, so numeric
 * values such as channels or duration stay as text and must be parsed by the reader.
 */
using System.Xml.Serialization;

namespace Assets.Scripts.Helpers.AnalyseHelpers
{
    [System.Serializable()]
    public class StreamDetailsAudio
    {
        [XmlElement("channels")]
        public string Channels;

        [XmlElement("codec")]
        public string Codec;

        [XmlElement("codec_hint")]
        public string CodecHint;

        [XmlElement("format")]
        public string Format;

        [XmlElement("format_profile")]
        public string FormatProfile;

        [XmlElement("language")]
        public string Language;

        [XmlElement("duration")]
        public string Duration;
    }
}
