/*
 * Local-drives listing request carrying only an API key Guid.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class LocalDrivesContentRequest
    {
        public Guid ApiKey { get; set; }
    }
}
