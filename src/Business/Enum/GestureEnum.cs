/*
 * Recognized gestures. Only a four-axis downward swipe is defined.
 */
namespace Assets.Scripts.Business.Enum
{
    public enum GestureEnum
    {
        On4AxisSwipeDown
    }
}
