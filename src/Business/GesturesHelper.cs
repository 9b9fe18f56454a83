/*
 * Maps gesture enum values to UnityEvent notifications; listeners subscribe to the public
 * On4AxisSwipeDown event.
 */
using Assets.Scripts.Business.Enum;
using UnityEngine.Events;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// Only On4AxisSwipeDown raises an event; other gestures are ignored.
    /// </summary>
    public class GesturesHelper
    {
        public UnityEvent On4AxisSwipeDown = new UnityEvent();

        public void ProcessGesture(GestureEnum gesture)
        {
            switch (gesture)
            {
                case GestureEnum.On4AxisSwipeDown:

                    // The field is public and can be reassigned, so it may be null; in that case
                    // the gesture is dropped.
                    if (On4AxisSwipeDown != null)
                    {
                        On4AxisSwipeDown.Invoke();
                    }

                    break;
                default:
                    break;
            }
        }
    }
}
