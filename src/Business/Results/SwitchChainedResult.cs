/*
 * Chained-mode switch result, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class SwitchChainedResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
