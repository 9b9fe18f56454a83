// Contract type shared with the player and the cloud: the update channel of a build or a device.
namespace Renvetec.Api.Common
{
    /// <summary>
    /// Ordered from most to least stable: a channel accepts the builds of every channel at or
    /// below it, and the update search steps upward with + 1. Release is 0, so a player that
    /// sends 0 or no channel counts as public. None (not known yet) lies below every channel.
    /// </summary>
    public enum VersionChannel
    {
        None = -1,
        Release = 0,
        Stable = 1,
        Beta = 2,
        BetaPoc = 3,
        Dev = 4
    }
}
