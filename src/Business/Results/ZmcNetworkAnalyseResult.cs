/*
 * Network analysis entry: a device's friendly name, IP address string and model name.
 */
namespace Assets.Scripts.Business.Results
{
    public class ZmcNetworkAnalyseResult
    {
        public string FriendlyName { get; set; }
        public string IpAdress { get; set; }
        public string ModelName { get; set; }
    }
}
