// Contract types shared with the player: its JSON reply to the UDP discovery probe.
namespace Renvetec.Api.Common.UdpMessage
{
    public enum ServerRuntimeType
    {
    }

    public class ServerInfo
    {
        public string Name { get; set; }
        public int Port { get; set; }
        public string Version { get; set; }
        public string UnityVersionRequired { get; set; }
        public ServerRuntimeType ServerRuntimeType { get; set; }
    }
}
