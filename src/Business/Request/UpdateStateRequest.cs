/*
 * Update-state request carrying only an API key Guid.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class UpdateStateRequest
    {
        public Guid ApiKey { get; set; }
    }
}
