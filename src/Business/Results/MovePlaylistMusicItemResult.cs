/*
 * Result of moving a playlist item, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class MovePlaylistMusicItemResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
