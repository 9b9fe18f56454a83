/*
 * Playlist-rename result, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class RenamePlaylistResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
