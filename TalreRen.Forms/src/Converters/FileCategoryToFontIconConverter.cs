/*
 * Gives the font glyph for a FileCategory, for use in a binding. ToFontBasedIcon picks the icon
 * and ToFontIcon turns it into the value that is returned. Any other input, including null, throws
 * ArgumentException, and ConvertBack always throws.
 */
using Presentation.UI.Generic.Extension;
using Presentation.ViewModel.DocumentRepository;
using TalreRen.Forms.Extensions;
using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Forms.Converters {

	public class FileCategoryToFontIconConverter : ValueConverterExtension, IValueConverter {

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			FileCategory fileCategory;
			if (value is FileCategory) {
				fileCategory = (FileCategory)value;
			} else {
				throw new ArgumentException($"Should be of type {nameof(FileCategory)}", nameof(value));
			}
			// Calls the overload that has no color out-parameter, so no color is produced here.
			return fileCategory.ToFontBasedIcon().ToFontIcon();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
