/*
 * Repeat behaviour for music playback: no repeat, a single track, or all.
 */
namespace Assets.Scripts.Business.Enum
{
    public enum MusicLoopModeEnum
    {
        Normal,
        Single,
        All
    }
}
