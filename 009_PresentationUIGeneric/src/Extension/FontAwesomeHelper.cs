using System.Collections.Generic;
using Presentation.Contract.Icon;
using Presentation.Icon;

namespace Presentation.UI.Generic.Extension
{
    /// <summary>
    ///     Helper class to access <see cref="FontBasedIcon"/>s of the Font Awesome 5 icon set, named by
    ///     their class names ("fas fa-file-csv"): the style prefix picks the font.
    /// </summary>
    internal static class FontAwesomeHelper
    {
        private static readonly Dictionary<string, string> LookUpTable =
            new Dictionary<string, string>
            {
                {"fa-file-archive", "\uf1c6"},
                {"fa-file-csv", "\uf6dd"},
            };

        public static IFontBasedIcon FromCode(string code, bool withDefaultValue = true)
        {
            var parts = code.Split(' ');
            var name = parts[parts.Length - 1];
            var font = parts[0] == "far" ? FontBasedIconFontType.FontAwesomeFreeRegular
                : parts[0] == "fab" ? FontBasedIconFontType.FontAwesomeBrandsRegular
                : FontBasedIconFontType.FontAwesomeFreeSolid;
            if (!LookUpTable.TryGetValue(name, out var iconContent))
            {
                if (!withDefaultValue)
                {
                    throw new IconNotFoundException("Icon " + code + " not found for Font Awesome font");
                }

                iconContent = "??";
            }

            return new FontBasedIcon(font, iconContent, code);
        }
    }
}
