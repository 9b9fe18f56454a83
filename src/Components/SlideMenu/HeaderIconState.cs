/*
 * Lookup result for a slide menu header icon: none, found or not found.
 */
namespace Assets.Scripts.Components.SlideMenu
{
    public enum HeaderIconState
    {
        None,
        Found,
        NotFound
    }
}
