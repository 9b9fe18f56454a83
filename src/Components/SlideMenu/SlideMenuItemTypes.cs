/*
 * Slide menu item kinds: a button or plain text.
 */
namespace Assets.Scripts.Components.SlideMenu
{
    public enum SlideMenuItemTypes
    {
        Button,
        Text
    }
}
