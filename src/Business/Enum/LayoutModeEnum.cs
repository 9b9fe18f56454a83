/*
 * Layout choices: player and explorer together, or either one alone.
 */
namespace Assets.Scripts.Business.Enum
{
    public enum LayoutModeEnum
    {
        Full,
        PlayerOnly,
        ExplorerOnly
    };
}
