/*
 * Volume-set result, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class SetVolumeResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
