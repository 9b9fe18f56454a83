/*
 * Touch slide recognizer phases: idle, pending, horizontal, vertical and ended.
 */
namespace Assets.Scripts.Components
{
    public enum SlideTouchRecognizerState
    {
        Idle,
        Pending,
        Horizontal,
        Vertical,
        Ended
    }
}
