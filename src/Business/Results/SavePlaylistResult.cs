/*
 * Playlist-save result, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class SavePlaylistResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
