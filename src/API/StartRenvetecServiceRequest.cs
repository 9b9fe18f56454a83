using System;

namespace Assets.Scripts.API
{
    /// <summary>
    /// The request type name minus "Request" becomes the URL path, here "StartRenvetecService".
    /// </summary>
    public class StartRenvetecServiceRequest
    {
        public Guid ApiKey { get; set; }
    }

    public class StartRenvetecServiceResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
