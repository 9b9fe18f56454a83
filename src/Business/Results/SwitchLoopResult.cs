/*
 * Loop-mode switch result, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class SwitchLoopResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
