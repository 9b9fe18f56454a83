/*
 * Model for a disk entry holding its disk name and label; the two-argument constructor also sets
 * Type to HardDisk.
 */
using Assets.Scripts.Business.Enum;

namespace Assets.Scripts.Business.MusicExplorerItemModels
{
    public class HardDiskModel : BaseModel
    {
        public HardDiskModel() { }

        public HardDiskModel(string diskName, string labelName)
        {
            Type = ModelEnum.HardDisk;
            DiskName = diskName;
            Label = labelName;
        }

        public string DiskName { get; set; }
        public string Label { get; set; }
    }
}
