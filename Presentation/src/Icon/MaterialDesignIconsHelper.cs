/*
 * Maps a MaterialDesignIcons code name to a font-based icon through a name-to-code-point lookup,
 * falling back to a default glyph or throwing when the name is unknown.
 */
using System.Collections.Generic;
using Presentation.Contract.Icon;

namespace Presentation.Icon
{
    public static partial class MaterialDesignIconsHelper
    {
        // The glyph table is not in the sources; every code takes the default glyph below.
        private static readonly Dictionary<string, int> _lookUpTable = new Dictionary<string, int>();

        public static IFontBasedIcon FromCode(string code, bool withDefaultValue = true)
        {
            // The lookup is case-sensitive, and a null code throws ArgumentNullException here.
            if (!_lookUpTable.TryGetValue(code, out int value))
            {
                if (!withDefaultValue)
                {
                    throw new IconNotFoundException($"Icon {code} not found for MaterialDesignIcons font");
                }

                // Code point 0 becomes a one-character string holding U+0000.
                value = 0;
            }

            // ConvertFromUtf32 throws for surrogate or out-of-range values, so table entries must
            // be valid Unicode scalar values.
            return new FontBasedIcon(FontBasedIconFontType.MaterialDesignIcons, char.ConvertFromUtf32(value), code);
        }
    }
}
