/*
 * Codec helper status result: a Status flag, one flag each for FLAC, ALAC and MP3, and an
 * ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class RipAudioCodecHelperStatusResult
    {
        public bool Status;
        public bool CodecFLAC;
        public bool CodecALAC;
        public bool CodecMP3;
        public ErrorCode ErrorCode;
    }
}
