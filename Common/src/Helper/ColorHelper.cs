/*
 * Converts between colors and "#RRGGBB" text; parsing gives an opaque color or black for null or
 * malformed input, and formatting drops the alpha channel.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace Common.Helper
{
    public static class ColorHelper
    {
        public static Color FromHexString(string hexString)
        {
            if (hexString == null)
            {
                return Color.Black;
            }

            // Without a '#', IndexOf gives -1, so parsing starts at index 0; characters after six
            // digits are ignored.
            var headerSignIndex = hexString.IndexOf('#') + 1;
            var substring = hexString.Substring(
                headerSignIndex,
                Math.Min(6, hexString.Length - headerSignIndex));
            // The "FF" prefix supplies alpha, so "#FF8000" parses "FFFF8000" into ARGB bytes 255,
            // 255, 128, 0.
            if ((substring.Length == 6)
                && int.TryParse("FF" + substring,
                    NumberStyles.HexNumber,
                    CultureInfo.InvariantCulture,
                    out int num))
            {
                return Color.FromArgb(num);
            }

            return Color.Black;
        }

        public static string ColorToHtml(Color color)
        {
            // ToArgb formats as AARRGGBB, and skipping two characters leaves RRGGBB, so Color.Red
            // gives "#FF0000".
            return "#" + color.ToArgb().ToString("X8").Substring(2, 6);
        }
    }
}
