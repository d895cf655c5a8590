/*
 * Turns icon descriptions into Xamarin.Forms font data: the icon's font type selects a font family
 * name, and ToFontIcon pairs that family with the icon's Value as the glyph in a new FontIcon.
 */
using Common.Extension;
using Presentation.Contract.Icon;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;

namespace TalreRen.Forms.Extensions
{
	public static class IFontBasedIconExtensions
	{
		public static string ToFontFamily(this IFontBasedIcon fontBasedIcon)
		{
			// Rejects a null icon before its Font is read.
			fontBasedIcon.AssertNotNull(nameof(fontBasedIcon));
			return ToFontFamily(fontBasedIcon.Font);
		}

		public static string ToFontFamily(this FontBasedIconFontType fontBasedIconType)
		{
			switch (fontBasedIconType)
			{
				case FontBasedIconFontType.Unknown:
					// Unknown uses the platform default family instead of a named icon font.
					return Font.Default.FontFamily;
				// Each returned string is used as a FontFamily name, so it has to match a font
				// family the app makes available.
				case FontBasedIconFontType.FontAwesomeBrandsRegular:
					return "FontAwesomeBrands";
				case FontBasedIconFontType.FontAwesomeFreeRegular:
					return "FontAwesomeFreeRegular";
				case FontBasedIconFontType.FontAwesomeFreeSolid:
					return "FontAwesomeFreeSolid";
				case FontBasedIconFontType.MaterialIconsRegular:
					return "MaterialIconsRegular";
				case FontBasedIconFontType.MaterialDesignIcons:
					return "MaterialDesignIcons";
				case FontBasedIconFontType.IcoFont:
					return "IcoFont";
				// A font type missing from this switch gives a null family rather than an
				// exception.
				default:
					return null;
			}
		}

		public static FontIcon ToFontIcon(this IFontBasedIcon fontBasedIcon)
		{
			// The family comes from the icon's Font through ToFontFamily, and the glyph is the
			// icon's Value unchanged.
			return new FontIcon
			{
				FontFamily = fontBasedIcon?.ToFontFamily(),
				Glyph = fontBasedIcon.Value
			};
		}
	}
}
