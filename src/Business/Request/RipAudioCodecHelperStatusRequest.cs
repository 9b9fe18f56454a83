/*
 * Rip codec helper status request carrying only an API key Guid.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class RipAudioCodecHelperStatusRequest
    {
        public Guid ApiKey { get; set; }
    }
}
