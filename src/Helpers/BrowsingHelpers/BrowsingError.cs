/*
 * Browsing errors run 0 to 3, then Input at 10 and Output at 11. Four more codes have the top bit
 * set and are cast unchecked into negative ints.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    public enum BrowsingError
    {
        FirmwareNotFound,
        OldFirmware,
        IP,
        TimeOut,
        Input = 10,
        Output,

        AccessDenied = unchecked((int)0xC0000022),
        NetworkNameNotFound = unchecked((int)0xC00000CC),
        ConnectionRefused = unchecked((int)0xC0000236),
        AccountDisabled = unchecked((int)0xC0000072),

    }
}
