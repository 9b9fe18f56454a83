/*
 * Volume-set request data: an API key and the volume as an int.
 */
using System;

namespace Assets.Scripts.Business.Request
{
    public class SetVolumeRequest
    {
        public Guid ApiKey { get; set; }
        public int Volume { get; set; }
    }
}
