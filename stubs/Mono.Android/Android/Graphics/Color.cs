// Stands in for Android.Graphics.Color: an ARGB colour.
using System.Globalization;

namespace Android.Graphics
{
    public partial struct Color
    {
        public Color(int argb)
        {
            A = (byte)(argb >> 24);
            R = (byte)(argb >> 16);
            G = (byte)(argb >> 8);
            B = (byte)argb;
        }

        public Color(byte r, byte g, byte b, byte a = 255)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public static Color Black => new Color(0, 0, 0);

        public static Color White => new Color(255, 255, 255);

        public static Color Red => new Color(255, 0, 0);

        public static Color LightGray => new Color(0xCC, 0xCC, 0xCC);

        public static Color Gray => new Color(0x88, 0x88, 0x88);

        public static Color Transparent => new Color(0, 0, 0, 0);

        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        public static Color Argb(int alpha, int red, int green, int blue) => new Color((byte)red, (byte)green, (byte)blue, (byte)alpha);

        public static Color Rgb(int red, int green, int blue) => new Color((byte)red, (byte)green, (byte)blue);

        /// <summary>
        /// A colour from #RRGGBB or #AARRGGBB (and #RGB, #ARGB as resources write them).
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            // Up to four digits are doubled here, so #F80 gives FF8800, where Android takes only
            // six or eight digits or a colour name.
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
            return new Color(hex.Length == 6 ? (int)(argb | 0xFF000000) : (int)argb);
        }

        public static implicit operator int(Color color) => color.ToArgb();
    }
}
