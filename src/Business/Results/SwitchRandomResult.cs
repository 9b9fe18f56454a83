/*
 * Random-mode switch result, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class SwitchRandomResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
