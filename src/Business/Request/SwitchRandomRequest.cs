/*
 * Random-mode switch request: the desired Random flag and an API key.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class SwitchRandomRequest
    {
        public bool Random { get; set; }
        public Guid ApiKey { get; set; }
    }
}
