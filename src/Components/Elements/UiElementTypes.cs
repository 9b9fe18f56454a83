/*
 * UI element kinds, from headers and dropdowns to sliders and progress bars.
 */
namespace Assets.Scripts.Components.Elements
{
    public enum UiElementTypes
    {
        Header,
        Dropdown,
        Toggle,
        Button,
        Slider,
        Label,
        Progress
    }
}
