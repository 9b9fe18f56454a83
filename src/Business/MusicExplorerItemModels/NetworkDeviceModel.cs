/*
 * Path step for a network computer: GetPath writes it as //DeviceName/ and GetWorkgroup returns
 * its Workgroup. Neither constructor sets Ip.
 */
namespace Assets.Scripts.Business.MusicExplorerItemModels
{
    public class NetworkDeviceModel : BaseModel
    {
        public NetworkDeviceModel()
        {
        }

        public NetworkDeviceModel(string deviceName, string workGroup)
        {
            Type = Enum.ModelEnum.NetworkDevice;
            DeviceName = deviceName;
            Workgroup = workGroup;
        }

        public string Workgroup { get; set; }
        public string DeviceName { get; set; }
        public string Ip { get; set; }
    }
}
