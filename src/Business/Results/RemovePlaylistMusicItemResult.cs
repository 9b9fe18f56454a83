/*
 * Result of removing a playlist item, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class RemovePlaylistMusicItemResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
