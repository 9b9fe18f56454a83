/*
 * Result of storing last credentials, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class SetLastCredentialsResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
