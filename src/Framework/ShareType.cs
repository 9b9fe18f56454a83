/*
 * Flags enum of share types. The unchecked cast lets Special hold only the top bit.
 */
using System;



namespace Assets.Scripts.Framework
{
    [Flags()]
    public enum ShareType
    {
        Disk = 0x0,
        Printer = 0x1,
        Device = 0x2,
        IPC = 0x3,
        Special = unchecked((int)0x80000000),
    }
}
