/*
 * Path step for a track reached through a playlist, with optional metadata and image hash. When
 * GetPath meets one, it returns this FileName alone and drops the path built before it.
 */
namespace Assets.Scripts.Business.MusicExplorerItemModels
{
    public class PlaylistTrackModel : BaseModel
    {
        public PlaylistTrackModel() 
        {
        }
        public PlaylistTrackModel(string fileName)
        {
            Type = Enum.ModelEnum.PlaylistTrack;
            FileName = fileName;
        }
        public PlaylistTrackModel(string fileName, Metadata metadataSource)
        {
            Type = Enum.ModelEnum.PlaylistTrack;
            FileName = fileName;
            Metadata = metadataSource;
        }

        public string ImageHash { get; set; }

        public string FileName { get; set; }

        public Metadata Metadata { get; set; }
    }
}
