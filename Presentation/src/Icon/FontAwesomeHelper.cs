/*
 * Turns a Font Awesome class string such as "fas fa-file-csv" into a font-based icon. The first
 * space-separated token picks the font, and the last token is looked up in a fixed name-to-glyph
 * table. The icon is built from that font, the glyph text and the code exactly as given. An
 * unknown name either falls back to a placeholder glyph or throws, depending on the caller's flag.
 */
using System.Collections.Generic;
using Presentation.Contract.Icon;

namespace Presentation.Icon
{
    /// <summary>
    ///     Helper class to access <see cref="FontBasedIcon"/>s of the Font Awesome 5 icon set, named by
    ///     their class names ("fas fa-file-csv"): the style prefix picks the font.
    /// </summary>
    public static class FontAwesomeHelper
    {
        /// <summary>
        /// Keys are compared case-sensitively and must be unique; a duplicate key here makes the
        /// type initializer throw, which would break every FromCode call.
        /// </summary>
        private static readonly Dictionary<string, string> LookUpTable =
            new Dictionary<string, string>
            {
                {"fa-angle-right", "\uf105"},
                {"fa-arrow-left", "\uf060"},
                {"fa-arrow-right", "\uf061"},
                {"fa-asterisk", "\uf069"},
                {"fa-bars", "\uf0c9"},
                {"fa-calendar-alt", "\uf073"},
                {"fa-check-circle", "\uf058"},
                {"fa-chevron-down", "\uf078"},
                {"fa-chevron-left", "\uf053"},
                {"fa-chevron-up", "\uf077"},
                {"fa-clipboard", "\uf328"},
                {"fa-clipboard-check", "\uf46c"},
                {"fa-copy", "\uf0c5"},
                {"fa-download", "\uf019"},
                {"fa-edit", "\uf044"},
                {"fa-file-alt", "\uf15c"},
                {"fa-file-archive", "\uf1c6"},
                {"fa-file-code", "\uf1c9"},
                {"fa-file-csv", "\uf6dd"},
                {"fa-file-export", "\uf56e"},
                {"fa-folder", "\uf07b"},
                {"fa-history", "\uf1da"},
                {"fa-home", "\uf015"},
                {"fa-info-circle", "\uf05a"},
                {"fa-list-alt", "\uf022"},
                {"fa-map", "\uf279"},
                {"fa-map-marker-alt", "\uf3c5"},
                {"fa-map-pin", "\uf276"},
                {"fa-minus", "\uf068"},
                {"fa-plus", "\uf067"},
                {"fa-question-circle", "\uf059"},
                {"fa-search", "\uf002"},
                {"fa-sign-out-alt", "\uf2f5"},
                {"fa-stethoscope", "\uf0f1"},
                {"fa-strikethrough", "\uf0cc"},
                {"fa-sync", "\uf021"},
                {"fa-tags", "\uf02c"},
                {"fa-times-circle", "\uf057"},
                {"fa-tools", "\uf7d9"},
                {"fa-wrench", "\uf0ad"},
            };

        public static IFontBasedIcon FromCode(string code, bool withDefaultValue = true)
        {
            // A null code throws here, and an empty code gives a single empty token, which the
            // lookup then misses.
            var parts = code.Split(' ');
            // The name is the last token, so "fas  fa-home" with two spaces still yields
            // "fa-home", but a trailing space yields an empty name that is not found.
            var name = parts[parts.Length - 1];
            // With one token such as "fa-home", that token is also parts[0]; it matches neither
            // prefix, so the solid font is chosen.
            var font = parts[0] == "far" ? FontBasedIconFontType.FontAwesomeFreeRegular
                : parts[0] == "fab" ? FontBasedIconFontType.FontAwesomeBrandsRegular
                : FontBasedIconFontType.FontAwesomeFreeSolid;
            if (!LookUpTable.TryGetValue(name, out var iconContent))
            {
                if (!withDefaultValue)
                {
                    throw new IconNotFoundException("Icon " + code + " not found for Font Awesome font");
                }

                // A placeholder stands in for the glyph, while the icon still carries the
                // requested code.
                iconContent = "??";
            }

            return new FontBasedIcon(font, iconContent, code);
        }
    }
}
