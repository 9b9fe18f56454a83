/*
 * NasStats request carrying only an API key Guid.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class NasStatsRequest
    {
        public Guid ApiKey { get; set; }
    }
}
