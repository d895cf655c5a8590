/*
 * Reports whether an element is the last item of a collection, with the element bound first and
 * the collection second.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    public class IsLastElementMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any binding count other than two yields false instead of an error.
            if (values.Length != 2)
            {
                return false;
            }

            var element = values[0];
            var collection = values[1];

            if (!(collection is IEnumerable enumerable))
            {
                return false;
            }

            if (collection is IList list && list.Count > 0)
            {
                // == on object compares references, so the element must be the very instance
                // stored last in the list.
                return list[list.Count - 1] == element;
            }

            // Non-list enumerables and empty lists land here. An empty collection yields null,
            // which matches a null element and so returns true.
            return enumerable.Cast<object>().LastOrDefault() == element;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
