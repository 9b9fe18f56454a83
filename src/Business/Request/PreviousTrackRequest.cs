/*
 * Internal previous-track request carrying only an API key Guid.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    internal class PreviousTrackRequest
    {
        public Guid ApiKey { get; set; }
    }
}
