/*
 * Mode of the alternate player controls: normal or remote explorer.
 */
namespace Assets.Scripts.Components
{
    public enum AltPlayerControlState
    {
        Normal,
        RemoteExplorer
    }
}
