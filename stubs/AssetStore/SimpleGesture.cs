// Replacement for the asset-store "Simple Gesture" code: only the downward swipe, read from Input touches.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SimpleGesture
{
    /// <summary>Shortest swipe, as a share of the screen height.</summary>
    private const float MinDistance = 0.1f;

    private static Action<GestureInfoSwipe> _onSwipeDown;
    private static Detector _detector;

    /// <summary>Calls handler for each swipe whose main axis is vertical and goes down the screen.</summary>
    public static void On4AxisSwipeDown(Action<GestureInfoSwipe> handler)
    {
        if (_detector == null)
        {
            // A new detector (first call, or the old one was destroyed) starts with no handlers.
            _onSwipeDown = null;
            _detector = new GameObject("SimpleGesture").AddComponent<Detector>();
        }
        _onSwipeDown += handler;
    }

    private class Detector : MonoBehaviour
    {
        private readonly Dictionary<int, Vector2> _starts = new Dictionary<int, Vector2>();

        private void Update()
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    _starts[touch.fingerId] = touch.position;
                }
                else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    && _starts.Remove(touch.fingerId, out Vector2 start))
                {
                    Vector2 delta = touch.position - start;
                    // Unity's screen y grows upwards, so a downward swipe has a negative delta.
                    if (touch.phase == TouchPhase.Ended && -delta.y >= MinDistance * Screen.height
                        && Mathf.Abs(delta.y) > Mathf.Abs(delta.x) && _onSwipeDown != null)
                    {
                        _onSwipeDown(new GestureInfoSwipe { StartPosition = start, EndPosition = touch.position });
                    }
                }
            }
        }
    }
}
