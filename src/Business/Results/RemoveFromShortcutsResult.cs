/*
 * Result of removing one shortcut, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class RemoveFromShortcutsResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
