/*
 * Request storing last credentials: an API key and a Credential object.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class SetLastCredentialsRequest
    {
        public Guid ApiKey { get; set; }
        public Credential Credential { get; set; }
    }
}
