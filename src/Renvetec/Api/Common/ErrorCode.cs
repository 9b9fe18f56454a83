// Contract type shared with the cloud: the cloud's own error codes (not the player's Assets.Scripts.API.ErrorCode).
namespace Renvetec.Api.Common
{
    /// <summary>
    /// The five success names come from different callers and are all 0; failures are unique.
    /// </summary>
    public enum ErrorCode
    {
        None = 0,
        NoError = 0,
        Ok = 0,
        Success = 0,
        NONE = 0,
        EXCEPTION = 1,
        Timeout = 2,
        MissingParameter = 3,
        BadApiKey = 4,
        BadCredentials = 5
    }
}
