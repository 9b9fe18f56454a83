/*
 * Theme color roles for text and images, button states, and select or deselect styling.
 */
namespace Assets.Scripts
{
    public enum ThemeColorType
    {
        Text,
        Image,
        ButtonUnfocused,
        ButtonFocused,
        ButtonClick,
        ButtonDisabled,
        SelectText,
        SelectImage,
        DeselectText,
        DeselectImage
    }
}
