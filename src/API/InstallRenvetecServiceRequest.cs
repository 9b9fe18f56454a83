using System;

namespace Assets.Scripts.API
{
    /// <summary>
    /// The request type name minus "Request" becomes the URL path, here "InstallRenvetecService".
    /// </summary>
    public class InstallRenvetecServiceRequest
    {
        public Guid ApiKey { get; set; }
    }

    public class InstallRenvetecServiceResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
