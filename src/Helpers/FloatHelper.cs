using System;
using System.Globalization;

namespace Assets.Scripts.Helpers
{
    /// <summary>
    /// Helper class for parsing float values
    /// </summary>
    public static class FloatHelper
    {
        /// <summary>
        /// Tries to parse the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static bool TryParse(string text, out float result)
        {
            result = 0;
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            // Thousands separators are not allowed, so "1,234.5" becomes "1.234.5" after the
            // replace and fails instead of parsing as a large number.
            NumberStyles floatStyle = NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite;
            
            // Commas become dots and the parse uses en-US, so "3,5" and "3.5" both give 3.5
            // whatever the device culture is.
            return float.TryParse(text.Replace(',', '.'), floatStyle,CultureInfo.GetCultureInfo("en-US"), out result);
        }
    }
}
