/*
 * Panels the menu bar can open: sorting, settings, connection and sort buttons.
 */
namespace Assets.Scripts.Business
{
    public enum MenuBarPanelEnum
    {
        SortMedia,
        Settings,
        Connection,
        SortButtons
    }
}
