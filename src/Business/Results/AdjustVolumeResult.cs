/*
 * Volume-adjust result: the current volume as a float and an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    internal class AdjustVolumeResult
    {
        public float CurrentVolume { get; set; }
        public ErrorCode ErrorCode { get; set; }
    }
}
