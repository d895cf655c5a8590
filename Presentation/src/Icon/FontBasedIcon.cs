/*
 * Holds a fixed icon glyph from a given icon font, with an optional label, built either from a
 * ready string or from a Unicode code point.
 */
using Presentation.Contract.Icon;

namespace Presentation.Icon
{
    public class FontBasedIcon : IFontBasedIcon
    {
        public FontBasedIconFontType Font { get; }
        public string Value { get; }
        public string Label { get; }
        public FontBasedIcon(FontBasedIconFontType font, string value, string label = null)
        {
            Font = font;
            Value = value;
            Label = label;
        }

        public FontBasedIcon(FontBasedIconFontType font, int codePoint, string label = null)
        {
            Font = font;
            // Code points above 0xFFFF become a two-char surrogate pair; surrogate or out-of-range
            // values throw ArgumentOutOfRangeException.
            Value = char.ConvertFromUtf32(codePoint);
            Label = label;
        }
    }
}
