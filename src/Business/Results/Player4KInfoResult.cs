/*
 * Describes a player by name, model and an IPv4 address held as a uint. CleanIp renders it through
 * IPAddress, where the lowest byte is the first octet, so 0x0100007F gives 127.0.0.1.
 */
using System.Net;

namespace Assets.Scripts.Business.Results
{
    public class Player4KInfoResult
    {
        public uint Ip { get; set; }

        public string Name { get; set; }

        public string RenvetecPlayerModel { get; set; }

        public string CleanIp
        {
            get
            {
                return new IPAddress(Ip).ToString();
            }
            set { }
        }

        public override string ToString()
        {
            return Name + " - " + CleanIp;
        }
    }
}
