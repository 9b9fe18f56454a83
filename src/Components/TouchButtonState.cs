/*
 * Touch button press state: neutral, short press or long press.
 */
namespace Assets.Scripts.Components
{
    public enum TouchButtonState
    {
        Neutral,
        ShortPressed,
        LongPressed
    }
}
