/*
 * Path step for a player on the network, known by name and IP address.
 */
namespace Assets.Scripts.Business.MusicExplorerItemModels
{
    public class RenvetecPlayerModel : BaseModel
    {
        public RenvetecPlayerModel() { }

        public RenvetecPlayerModel(string deviceName, string ip)
        {
            Type = Enum.ModelEnum.RenvetecPlayer;
            DeviceName = deviceName;
            Ip = ip;
        }

        public string DeviceName { get; set; }
        public string Ip { get; set; }
        public string NetworkPath
        {
            get { return @"\\" + Ip; }
        }

    }
}
