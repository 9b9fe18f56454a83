/*
 * Causes assigned to a timeout: no internet, cloud down, or server down or sleeping.
 */
namespace Assets.Scripts.Business.Enum
{
    public enum TimeoutTypes
    {
        NoInternet,
        CloudDown,
        ServerDownOrSleeping
    }
}
