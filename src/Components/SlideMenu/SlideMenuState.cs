/*
 * Slide menu states: settled, animating, or being manipulated from closed or from open.
 */
namespace Assets.Scripts.Components.SlideMenu
{
    public enum SlideMenuState
    {
        Closed,
        Closing,
        Open,
        Opening,
        ManipulatedFromClosed,
        ManipulatedFromOpen,
    }
}
