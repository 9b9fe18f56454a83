/*
 * Outcome of a compatibility check: Ok, which side needs updating, or not reachable.
 */
namespace Assets.Scripts.Business.Results
{
    public enum Compatibility
    {
        Ok,
        UpdateRemoteNeeded,
        UpdatePlayerNeeded,
        NotReachable
    };
}
