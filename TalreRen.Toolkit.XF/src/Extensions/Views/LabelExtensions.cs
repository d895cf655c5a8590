/*
 * Shows a FontIcon in a Label by setting its font family and glyph text; a null icon clears both,
 * and only a positive icon size replaces FontSize.
 */
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Extensions.Views
{
    public static class LabelExtensions
    {
        public static void SetFontIcon(this Label label, FontIcon fontIcon)
        {
            label.FontFamily = fontIcon?.FontFamily;
            label.Text = fontIcon?.Glyph;
            if (fontIcon != null && fontIcon.FontSize > 0)
            {
                label.FontSize = fontIcon.FontSize;
            }
        }
    }
}
