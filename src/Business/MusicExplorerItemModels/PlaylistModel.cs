/*
 * Path step for a playlist file; GetPath appends FileName as it is, with no slash.
 */
namespace Assets.Scripts.Business.MusicExplorerItemModels
{
    public class PlaylistModel : BaseModel
    {
        public PlaylistModel()
        {
        }

        public PlaylistModel(string fileName)
        {
            Type = Enum.ModelEnum.Playlist;
            FileName = fileName;
        }

        public string FileName { get; set; }
    }
}
