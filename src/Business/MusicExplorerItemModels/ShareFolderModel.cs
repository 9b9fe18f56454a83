/*
 * Path step for a shared folder on a network device; GetPath appends FolderName followed by a
 * slash.
 */
namespace Assets.Scripts.Business.MusicExplorerItemModels
{
    public class ShareFolderModel : BaseModel
    {
        public ShareFolderModel()
        {
        }

        public ShareFolderModel(string folderName)
        {
            Type = Enum.ModelEnum.ShareFolder;
            FolderName = folderName;
        }

        public string FolderName { get; set; }
    }
}
