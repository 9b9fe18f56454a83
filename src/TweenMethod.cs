/// <summary>
/// How a tween is set: manual, from, or to.
/// </summary>
public enum TweenMethod
{
    Manual,
    From,
    To
}
