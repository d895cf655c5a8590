// Stands in for Xamarin.Essentials' ColorConverters: a colour from its hex text (#RGB, #ARGB, #RRGGBB or #AARRGGBB).
using System.Drawing;
using System.Globalization;

namespace Xamarin.Essentials
{
    public static partial class ColorConverters
    {
        public static Color FromHex(string hex)
        {
            hex = hex.TrimStart('#');
            if (hex.Length <= 4)
            {
                var expanded = string.Empty;
                foreach (var digit in hex)
                {
                    expanded += new string(digit, 2);
                }
                hex = expanded;
            }
            var argb = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return Color.FromArgb(hex.Length == 6 ? (int)(argb | 0xFF000000) : (int)argb);
        }
    }
}
