/*
 * Alive-check result: an ErrorCode aliased to the Assets.Scripts.API type, the server version, the
 * required Unity version and a VersionChannel.
 */
using Renvetec.Api.Common;
using ErrorCode = Assets.Scripts.API.ErrorCode;

namespace Assets.Scripts.Business.Results
{
    public class IsMusicAliveResult
    {
        public ErrorCode ErrorCode { get; set; }
        public string ServerVersion { get; set; }
        public string UnityVersionRequired { get; set; }
        public VersionChannel VersionChannel { get; set; }
    }
}
