/*
 * Picks a banner background color from the application's resources by MessageLevel. Null input
 * returns null, and any other non-MessageLevel value throws ArgumentException. Info, Warning and
 * Error each read their own named Color resource, and any other level gets Color.Default.
 * ConvertBack always throws.
 */
using Presentation.ViewModel.Common;
using TalreRen.Toolkit.XF.Extensions;
using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Forms.Converters {

	public class InformativeMessageLevelToBackgroundColorConverter : ValueConverterExtension, IValueConverter {

		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture) {
			if (value == null) {
				return null;
			}
			MessageLevel messageLevel;
			if (value is MessageLevel) {
				messageLevel = (MessageLevel)value;
			} else {
				throw new ArgumentException("Should be of type MessageLevel", nameof(value));
			}

			// Each lookup depends on Application.Current, so the resources must be available on
			// the running application when a binding converts.
			Application app = Application.Current;

			switch (messageLevel) {
			case MessageLevel.Info:
				return app.FromResources<Color>("BannerInfoBackgroundColor");
			case MessageLevel.Warning:
				return app.FromResources<Color>("BannerWarningBackgroundColor");
			case MessageLevel.Error:
				return app.FromResources<Color>("BannerErrorBackgroundColor");
			// A level outside the three named cases, such as an undefined value cast from an
			// integer, falls back to Color.Default instead of throwing.
			default:
				return Color.Default;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
