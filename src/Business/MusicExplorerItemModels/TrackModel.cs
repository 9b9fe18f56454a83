/*
 * Path step for a single audio file, with optional metadata and image hash. GetPath appends
 * FileName with no slash, so any later step is joined straight onto the name.
 */
namespace Assets.Scripts.Business.MusicExplorerItemModels
{
    public class TrackModel : BaseModel
    {
        public TrackModel() 
        {
        }
        public TrackModel(string fileName)
        {
            Type = Enum.ModelEnum.Track;
            FileName = fileName;
        }
        public TrackModel(string fileName, Metadata metadataSource)
        {
            Type = Enum.ModelEnum.Track;
            FileName = fileName;
            Metadata = metadataSource;
        }

        public string ImageHash { get; set; }

        public string FileName { get; set; }

        public Metadata Metadata { get; set; }
    }
}
