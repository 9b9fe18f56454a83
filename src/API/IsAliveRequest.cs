/*
 * Liveness check pair: an API key is sent and an error code comes back.
 */
using System;

namespace Assets.Scripts.API
{
    public class IsAliveRequest
    {
        public Guid ApiKey { get; set; }
    }

    public class IsAliveResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
