/*
 * Gives the font glyph for a FileFormatType, for use in a binding. ToFontBasedIcon chooses the
 * icon and ToFontIcon turns it into the result. Other input, including null, throws
 * ArgumentException, and ConvertBack always throws.
 */
using Common.Contract;
using Presentation.UI.Generic.Extension;
using TalreRen.Forms.Extensions;
using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Forms.Converters {

	public class FileFormatTypeToFontIconConverter : ValueConverterExtension, IValueConverter {

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			FileFormatType format;
			if (value is FileFormatType) {
				format = (FileFormatType)value;
			} else {
				throw new ArgumentException($"Should be of type {nameof(FileFormatType)}", nameof(value));
			}
			// Uses the overload that has no color out-parameter.
			return format.ToFontBasedIcon().ToFontIcon();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
