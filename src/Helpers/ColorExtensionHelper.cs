/*
 * Converts between Color32 and an eight-digit RRGGBBAA hex string with two uppercase digits per
 * channel. HexToColor reverses ColorToHex.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public static class ColorExtensionHelper
    {
        public static string ColorToHex(this Color32 color)
        {
            // Example: (255, 128, 0, 255) gives "FF8000FF". X2 pads each channel to two digits, so
            // 5 becomes "05".
            var hex = string.Concat(
                color.r.ToString("X2"),
                color.g.ToString("X2"),
                color.b.ToString("X2"),
                color.a.ToString("X2"));
            return hex;
        }

        public static Color32 HexToColor(string hex)
        {
            // Needs at least eight hex digits and no leading '#'. Shorter input makes Substring
            // throw, non-hex characters make byte.Parse throw, and characters after the eighth are
            // ignored.
            var r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            var g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            var b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            var a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);

            return new Color32(r, g, b, a);
        }
    }
}
