/*
 * Playback states. Stopped is first, so it is the default value.
 */
namespace Assets.Scripts.Business.Enum
{
    public enum MusicPlaybackStateEnum
    {
        Stopped,
        Playing,
        Paused,
    }
}
