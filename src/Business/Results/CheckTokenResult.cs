/*
 * Token-check result, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class CheckTokenResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
