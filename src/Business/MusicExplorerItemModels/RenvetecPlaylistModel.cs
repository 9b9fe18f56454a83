/*
 * Path step for a playlist held by a player, with a count and a playlist type beside the file
 * name. GetPath expands FileName through BusinessPath.GetPlaylistPath instead of appending it raw.
 */
using Assets.Scripts.Business.Enum;

namespace Assets.Scripts.Business.MusicExplorerItemModels
{
    public class RenvetecPlaylistModel : BaseModel
    {
        public RenvetecPlaylistModel() { }

        public RenvetecPlaylistModel(string fileName, int count, PlaylistTypeEnum playlistType)
        {
            Type = Enum.ModelEnum.RenvetecPlaylist;
            FileName = fileName;
            Count = count;
            PlaylistType = playlistType;
        }

        public string FileName { get; set; }
        public int Count { get; set; }
        public PlaylistTypeEnum PlaylistType { get; set; }
    }
}
