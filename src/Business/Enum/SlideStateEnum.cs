/*
 * Visibility of a sliding element, including its two transition states.
 */
namespace Assets.Scripts.Business.Enum
{
    public enum SlideStateEnum
    {
        Hidden,
        Visible,
        FadeIn,
        FadeOut
    }
}
