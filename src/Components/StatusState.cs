/*
 * Show or hide request for a status display, internal to this assembly.
 */
namespace Assets.Scripts.Components
{
    internal enum StatusState
    {
        Show,
        Hide
    }
}
