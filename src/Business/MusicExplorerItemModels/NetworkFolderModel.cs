/*
 * Path step for a folder inside a network share; GetPath appends FolderName followed by a slash.
 */
namespace Assets.Scripts.Business.MusicExplorerItemModels
{
    public class NetworkFolderModel : BaseModel
    {
        public NetworkFolderModel()
        {
        }

        public NetworkFolderModel(string folderName)
        {
            Type = Enum.ModelEnum.NetworkFolder;
            FolderName = folderName;
        }

        public string FolderName { get; set; }
    }
}
