/*
 * Behaviour modes, from Standard through ReadOnly and Integrator to Administrator.
 */
namespace Assets.Scripts.Business.Enum
{
    public enum RenvetecBehaviourModeEnum
    {
        Standard,
        ReadOnly,
        Integrator,
        Administrator

    }
}
