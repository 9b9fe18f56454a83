/*
 * Update request: an API key and a VersionInfo held as LastVersion.
 */
using Renvetec.Api.Common.Results;
using System;

namespace Assets.Scripts.Business.Request
{
    public class UpdateFromRemoteRequest
    {
        public Guid ApiKey { get; set; }
        public VersionInfo LastVersion { get; set; }
    }
}
