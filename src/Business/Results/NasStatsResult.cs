/*
 * NasStats result: an ErrorCode and a Link string.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class NasStatsResult
    {
        public ErrorCode ErrorCode { get; set; }
        public string Link { get; set; }
    }
}
