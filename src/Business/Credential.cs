/*
 * Login data for a network host or share, with a manual-hostname flag.
 */
namespace Assets.Scripts.Business
{
    public class Credential
    {
        public string User { get; set; }

        public string CryptedPassword { get; set; }

        public string SharedFolder { get; set; }

        public bool IsHostNameManual { get; set; }
    }
}
