/*
 * The request sends an API key, and the result returns an auth key, a collection, the server IP
 * and port, an email and an error code.
 */
using System;

namespace Assets.Scripts.API
{
    public class ConnectionDetailsRequest
    {
        public Guid ApiKey { get; set; }
    }

    public class ConnectionDetailsResult
    {
        public Guid AuthKey { get; set; }
        public string Collection { get; set; }
        public string ServerIp { get; set; }
        public int ServerPort { get; set; }
        public string Email { get; set; }
        public ErrorCode ErrorCode { get; set; }
    }
}
