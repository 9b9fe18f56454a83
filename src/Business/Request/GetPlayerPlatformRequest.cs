/*
 * Player-platform query request carrying only an API key Guid.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class GetPlayerPlatformRequest
    {
        public Guid ApiKey { get; set; }
    }
}
