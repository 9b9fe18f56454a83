/*
 * Model for a local folder holding its name; the constructor taking a name also sets Type to
 * LocalFolder.
 */
using Assets.Scripts.Business.Enum;

namespace Assets.Scripts.Business.MusicExplorerItemModels
{
    public class LocalFolderModel : BaseModel
    {
        public LocalFolderModel() { }

        public LocalFolderModel(string folderName)
        {
            Type = ModelEnum.LocalFolder;
            FolderName = folderName;
        }
        public string FolderName { get; set; }
    }
}
