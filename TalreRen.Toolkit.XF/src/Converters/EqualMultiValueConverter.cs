/*
 * Reports whether all bound values are equal, and optionally passes that bool through a converter
 * given as the parameter.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    public class EqualMultiValueConverter : VariableMultiValueConverter, IMultiValueConverter
    {
        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // No values at all counts as all equal.
            if (!values.Any())
                return true;

            // Each value is compared with the one before it, starting from the first, so [a, a, b]
            // gives false. Two nulls in a row count as equal, but null next to a non-null value
            // does not.
            var allEqual = values.Aggregate((Acc: true, LastValue: values.First()),
                (acc, x)
                    => (acc.Acc && ((acc.LastValue == null && x == null) || (acc.LastValue != null && acc.LastValue.Equals(x))), x)).Acc;

            // The parameter converter receives the bool with a null parameter of its own.
            if (parameter is IValueConverter valueConverter)
                return valueConverter.Convert(allEqual, targetType, null, culture);
            return allEqual;
        }
    }
}
