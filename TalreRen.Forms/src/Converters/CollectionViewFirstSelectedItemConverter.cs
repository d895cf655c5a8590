using System;
using System.Collections;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Forms.Converters {

	/// <summary>
	/// Gives a collection view's selected item: the first of a list of selected items, or the
	/// single selected item itself.
	/// </summary>
	public class CollectionViewFirstSelectedItemConverter : ValueConverterExtension, IValueConverter {

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			return value is IList items ? (items.Count > 0 ? items[0] : null) : value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
