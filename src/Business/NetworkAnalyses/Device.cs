// The <device> element of a UPnP device description, read with XmlSerializer.
using System.Xml.Serialization;

namespace Assets.Scripts.Business.NetworkAnalyses
{
    /// <summary>
    /// URLBase is not part of the element; the caller sets it after reading.
    /// </summary>
    [XmlRoot("device", Namespace = "urn:schemas-upnp-org:device-1-0")]
    public class Device
    {
        public string URLBase { get; set; }

        [XmlElement("friendlyName")]
        public string FriendlyName { get; set; }

        [XmlElement("modelName")]
        public string ModelName { get; set; }
    }
}
