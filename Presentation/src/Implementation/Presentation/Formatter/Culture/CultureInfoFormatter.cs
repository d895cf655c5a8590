/*
 * Maps a culture to its localized language name from the string resources, and returns null for a
 * null culture.
 */
using System.Globalization;
using Presentation.Contract.Formatter;
using Presentation.Resources.i18n;

namespace Presentation.Implementation.Presentation.Formatter.Culture {
    public class CultureInfoFormatter : IFormatter<CultureInfo> {
        public string? Format(CultureInfo? t) {
            if (t == null) {
                return null;
            }

            // Normalizes the name so that "pt-BR" becomes "pt_br" and matches a case. A name with
            // no case, such as "en-US" (normalized to "en_us"), falls back to the culture's own
            // unchanged name.
            return t.ToString().ToLowerInvariant().Replace("-", "_") switch {
                "de" => Strings.EnumSectionLocaleDe,
                "en" => Strings.EnumSectionLocaleEn,
                "fr" => Strings.EnumSectionLocaleFr,
                "it" => Strings.EnumSectionLocaleIt,
                "nl" => Strings.EnumSectionLocaleNl,
                "pl" => Strings.EnumSectionLocalePl,
                "pt_br" => Strings.EnumSectionLocalePtBR,
                "th" => Strings.EnumSectionLocaleTh,
                "zh_hans" => Strings.EnumSectionLocaleZhHans,
                "zh_hant" => Strings.EnumSectionLocaleZhHant,

                _ => t.ToString(),
            };
        }
    }
}
