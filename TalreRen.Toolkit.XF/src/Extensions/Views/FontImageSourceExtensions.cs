/*
 * Copies a FontIcon's font family and glyph onto a FontImageSource; a null icon clears both, and
 * the size changes only when the icon's size is positive.
 */
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Extensions.Views
{
    public static class FontImageSourceExtensions
    {
        public static void SetFontIcon(this FontImageSource fontImageSource, FontIcon fontIcon)
        {
            fontImageSource.FontFamily = fontIcon?.FontFamily;
            fontImageSource.Glyph = fontIcon?.Glyph;
            if (fontIcon != null && fontIcon.FontSize > 0)
            {
                fontImageSource.Size = fontIcon.FontSize;
            }
        }
    }
}
