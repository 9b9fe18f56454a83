/*
 * Codec-status request: an API key, a CodecAudioEnum codec and whether it is enabled.
 */
using System;
using Assets.Scripts.Business.Enum;

namespace Assets.Scripts.Business.Request
{
    public class SetCodecStatusRequest
    {
        public Guid ApiKey { get; set; }
        public CodecAudioEnum CodecName { get; set; }
        public bool Enabled { get; set; }
    }
}
