/*
 * Kinds of menu bar item, from buttons and toggles to task lists and sort controls.
 */
namespace Assets.Scripts.Models.MenuBar
{
    public enum MenuBarItemTypes
    {
        Button,
        Toggle,
        InputField,
        Popup,
        Tasks,
        ScrapErrors,
        SortButton,
        ChooseUpdateSourceButton
    }
}
