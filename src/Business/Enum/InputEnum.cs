/*
 * Input actions numbered from 1: four directions, submit, cancel and ten digit keys. No member is
 * 0, so default(InputEnum) matches none of them.
 */
namespace Assets.Scripts.Business.Enum
{
    public enum InputEnum
    {
        Up = 1,
        Down = 2,
        Left = 3,
        Right = 4,
        Submit = 5,
        Cancel = 6,
        key_1 = 7,
        key_2 = 8,
        key_3 = 9,
        key_4 = 10,
        key_5 = 11,
        key_6 = 12,
        key_7 = 13,
        key_8 = 14,
        key_9 = 15,
        key_0 = 16
    }
}
