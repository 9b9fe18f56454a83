/*
 * Update result: an ErrorCode and whether the update was launched.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Request
{
    public class UpdateFromRemoteResult
    {
        public ErrorCode ErrorCode { get; set; }
        public bool UpdateLaunch { get; set; }
    }
}
