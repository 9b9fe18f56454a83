/*
 * Result of adding a shortcut, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class AddToShortcutsResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
