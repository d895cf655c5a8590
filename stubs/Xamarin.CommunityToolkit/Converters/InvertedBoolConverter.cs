// Stands in for Xamarin.CommunityToolkit's InvertedBoolConverter.
using System;
using System.Globalization;

namespace Xamarin.CommunityToolkit.Converters
{
    /// <summary>
    /// Negates a bool both ways; a value that is not a bool throws.
    /// </summary>
    public class InvertedBoolConverter : BaseConverterOneWay
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool b ? !b : throw new ArgumentException("Value is not a bool", nameof(value));

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            Convert(value, targetType, parameter, culture);
    }
}
