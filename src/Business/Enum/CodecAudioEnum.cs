/*
 * Audio codecs offered as choices: MP3, ALAC and FLAC.
 */
namespace Assets.Scripts.Business.Enum
{
    public enum CodecAudioEnum
    {
        MP3,
        ALAC,
        FLAC
    }
}
