/*
 * Direction of a single volume adjustment step: up or down.
 */
namespace Assets.Scripts.Business.Enum
{
    public enum AdjustVolumeStateEnum
    {
        Up,
        Down
    }
}
