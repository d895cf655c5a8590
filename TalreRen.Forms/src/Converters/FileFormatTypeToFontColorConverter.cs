/*
 * Gives the font color for a FileFormatType's icon, for use in a binding. Convert throws
 * ArgumentException for any other value and returns the color it gets from ToFontBasedIcon;
 * ConvertBack always throws.
 */
using Common.Contract;
using Presentation.UI.Generic.Extension;
using Presentation.ViewModel.DocumentRepository;
using System;
using System.Drawing;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Forms.Converters {

	public class FileFormatTypeToFontColorConverter : ValueConverterExtension, IValueConverter {

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			FileFormatType format;
			// A null value fails this type test too, so null throws instead of passing through.
			if (value is FileFormatType) {
				format = (FileFormatType)value;
			} else {
				throw new ArgumentException($"Should be of type {nameof(FileFormatType)}", nameof(value));
			}
			System.Drawing.Color color;
			// The returned icon is dropped and only the out color is used. That color is a
			// System.Drawing.Color.
			format.ToFontBasedIcon(out color);
			return color;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
