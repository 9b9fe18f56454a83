/*
 * Result of removing all shortcuts, reporting only an ErrorCode.
 */
using Assets.Scripts.API;

namespace Assets.Scripts.Business.Results
{
    public class RemoveAllShortcutsResult
    {
        public ErrorCode ErrorCode { get; set; }
    }
}
