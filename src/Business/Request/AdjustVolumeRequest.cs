/*
 * Volume-adjust request data: an API key and the volume as a string.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    internal class AdjustVolumeRequest
    {
        public Guid ApiKey { get; set; }
        public string Volume { get; set; }
    }
}
