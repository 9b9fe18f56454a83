/// <summary>
/// Four sides an element can be anchored to: left, right, bottom and top.
/// </summary>
public enum AnchorType
{
    Left,
    Right,
    Bottom,
    Top
}
