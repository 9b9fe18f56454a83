/*
 * Sleep cycle states, including the intermediate steps toward sleeping and toward waking.
 */
namespace Assets.Scripts.Controllers
{
    public enum SleepState
    {
        Sleeping,
        FallingAsleep,
        NearlySleeping,
        Awaking,
        Awake,
        NearlyAwake
    }
}
