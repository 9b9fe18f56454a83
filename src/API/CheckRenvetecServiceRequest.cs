/*
 * Request and result pair for the service check call: an API key is sent and an error code comes
 * back.
 */
using System;

namespace Assets.Scripts.API
{
    public class CheckRenvetecServiceRequest
    {
        public Guid ApiKey { get; set; }
    }

    public class CheckRenvetecServiceResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
