/*
 * XML model of one video stream. Codec, duration, framerate, size and scan type are all strings,
 * so width and height must be parsed before any arithmetic.
 */
using System;
using System.Xml.Serialization;

namespace Assets.Scripts.Helpers.AnalyseHelpers
{
    [System.Serializable()]
    public class StreamDetailsVideo
    {
        [XmlElement("codec")]
        public string Codec;

        [XmlElement("duration")]
        public string Duration;

        [XmlElement("framerate")]
        public string FrameRate;

        [XmlElement("height")]
        public string Height;

        [XmlElement("scantype")]
        public string ScanType;

        [XmlElement("width")]
        public string Width;
    }
}
