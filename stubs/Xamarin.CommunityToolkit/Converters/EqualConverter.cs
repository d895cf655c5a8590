// Stands in for Xamarin.CommunityToolkit's EqualConverter and NotEqualConverter.
using System;
using System.Globalization;

namespace Xamarin.CommunityToolkit.Converters
{
    /// <summary>
    /// True when the value equals the converter parameter.
    /// </summary>
    public class EqualConverter : BaseConverterOneWay
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            Equals(value, parameter);
    }

    /// <summary>
    /// True when the value differs from the converter parameter.
    /// </summary>
    public class NotEqualConverter : BaseConverterOneWay
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            !Equals(value, parameter);
    }
}
