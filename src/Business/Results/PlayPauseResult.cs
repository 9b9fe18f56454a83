/*
 * Play/pause result, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class PlayPauseResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
