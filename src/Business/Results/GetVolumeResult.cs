/*
 * Volume query result: the volume as an int and an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class GetVolumeResult
    {
        public int Volume { get; set; }
        public ErrorCode ErrorCode { get; set; }
    }
}
