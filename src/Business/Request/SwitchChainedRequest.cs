/*
 * Chained-mode switch request: the desired Chained flag and an API key.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class SwitchChainedRequest
    {
        public bool Chained { get; set; }
        public Guid ApiKey { get; set; }
    }
}
