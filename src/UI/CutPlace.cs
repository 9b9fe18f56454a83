/*
 * Cut placement options: begin, middle, end or dynamic.
 */
namespace Assets.Scripts.UI
{
    public enum CutPlace
    {
        Begin,
        Middle,
        End,
        Dynamic
    }
}
