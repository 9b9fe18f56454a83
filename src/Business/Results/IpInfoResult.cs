using System;
using Renvetec.Api.Common.UdpMessage;

namespace Assets.Scripts.Business.Results
{
    public class IpInfoResult
    {
        public int Port { get; set; }
        
        public String Ip { get; set; }

        public String Name { get; set; }

        /// <summary>
        /// Reports NotReachable whenever either version string is missing, before any comparison is
        /// made.
        /// </summary>
        public Compatibility IsJoinable
        {
            get 
            {
                if (ServerVersion == null || UnityVersionRequired == null)
                {
                    return Compatibility.NotReachable;
                }
                // Otherwise the version check decides.
                return NetworkAnalyse.IsCompatible(ServerVersion, UnityVersionRequired); 
            }
        }

        public ServerRuntimeType ServerRuntimeType { get; set; }

        public String ServerVersion { get; set; }

        public String UnityVersionRequired { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public String Url
        {
            get
            {
                // A missing Ip gives "IpNotFound:port" rather than throwing; for example Port 80
                // gives "IpNotFound:80".
                return (Ip ?? "IpNotFound") + ":" + Port;
            }
        }
    }
}
