/*
 * Groups menu bar items under a title, with flags for focus on start and contextual use.
 */
namespace Assets.Scripts.Models.MenuBar
{
    public class MenuBarPanel
    {
        public string Title { get; set; }

        public MenuBarItem[] Items { get; set; }

        public bool HasFocusOnStart { get; set; }

        public bool IsContextualPanel { get; set; }
    }
}
