using Presentation.Contract.Icon;
using TalreRen.Forms.Extensions;
using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Forms.Converters {

	/// <summary>
	/// Turns a font-based icon into the font icon the view binds to; anything else gives no icon.
	/// </summary>
	public class IFontBasedIconToFontIconConverter : ValueConverterExtension, IValueConverter {

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			return value is IFontBasedIcon fontBasedIcon ? fontBasedIcon.ToFontIcon() : null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
