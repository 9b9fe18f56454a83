/*
 * Holds one on/off flag per audio codec (MP3, ALAC, FLAC), each false until set.
 */
namespace Assets.Scripts.Business.UDPMessages
{
    internal class CodecsAudioState
    {
        public CodecsAudioState()
        {
        }
        
        public bool CodecMP3 = false;
        public bool CodecALAC = false;
        public bool CodecFLAC = false;
    }
}
