/*
 * Wizard identifiers: TokenV4 and MenuButton.
 */
namespace Assets.Scripts.Components
{
    public enum WizardEnum
    {
        TokenV4,
        MenuButton,
    }
}
