/*
 * Turns either a bool check state or a PassFailNa into the PassFailNA type that is returned. Null
 * returns null. True becomes Pass and false becomes Fail, so a bool never yields NA or None. Each
 * named PassFailNa member maps to the member of the same name. Other types throw
 * ArgumentException. ConvertBack always throws.
 */
using System;
using System.Globalization;
using TalreRen.Toolkit.XF.Controls;
using Presentation.ViewModel.Common;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Forms.Converters {

	public class PassFailNaConverter : ValueConverterExtension, IValueConverter {

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if (value == null) {
				return null;
			} else if (value is bool) {
				bool checkState = (bool)value;
				return checkState ? PassFailNA.Pass : PassFailNA.Fail;
			} else if (value is PassFailNa) {
				PassFailNa presentationParam = (PassFailNa)value;
				PassFailNA returnValue;
				switch (presentationParam) {
				case PassFailNa.Pass:
					returnValue = PassFailNA.Pass;
					break;
				case PassFailNa.Fail:
					returnValue = PassFailNA.Fail;
					break;
				case PassFailNa.NA:
					returnValue = PassFailNA.NA;
					break;
				case PassFailNa.None:
				// Because None shares the default case, an undefined PassFailNa value maps to None
				// instead of throwing.
				default:
					returnValue = PassFailNA.None;
					break;
				}
				return returnValue;
			}
			// This is reached only for non-null values of other types, so the message names the
			// actual type, for example Int32.
			throw new ArgumentException($"Unsupported type {value.GetType().Name}", nameof(value));
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
