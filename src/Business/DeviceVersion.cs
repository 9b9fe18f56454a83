/*
 * Fixed version strings read elsewhere: the device's own version, a minimum cloud version and a
 * required player version.
 */
namespace Assets.Scripts.Business
{
    public static class DeviceVersion
    {
        public static readonly string Version = "1.0.18";
        public static readonly string MinimumCloudVersion = "4.17";
        public static readonly string PlayerVersionRequired = "1.0.18";
    }
}
