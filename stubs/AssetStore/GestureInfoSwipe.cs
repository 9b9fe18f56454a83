// Replacement for the asset-store "Simple Gesture" code: the data of one detected swipe.
using UnityEngine;

public class GestureInfoSwipe
{
    public Vector2 StartPosition;
    public Vector2 EndPosition;
}
