/*
 * Playlist-deletion result, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class DeletePlaylistResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
