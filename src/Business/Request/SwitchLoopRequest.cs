/*
 * Loop-mode switch request: an API key and the desired loop flag.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class SwitchLoopRequest
    {
        public Guid ApiKey { get; set; }
        public bool LoopMode { get; set; }
    }
}
