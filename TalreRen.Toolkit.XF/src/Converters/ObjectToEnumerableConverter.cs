/*
 * Wraps a single value in a one-element array, and unwraps an enumerable back to its first item.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    public class ObjectToEnumerableConverter : ValueConverterExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new[]
            {
                value
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var v = value as IEnumerable;

            object retVal;

            // Strings are enumerable, so "abc" comes back as the char 'a'.
            retVal = value is IEnumerable ? v.Cast<object>().FirstOrDefault() : null;

            // An empty enumerable, or one whose first item is null, falls back to returning the
            // value itself. Null input returns null.
            retVal ??= value;


            return retVal;
        }
    }
}
