// Stands in for Xamarin.CommunityToolkit's BoolToObjectConverter.
using System;
using System.Globalization;

namespace Xamarin.CommunityToolkit.Converters
{
    /// <summary>
    /// Gives TrueObject for true and FalseObject for anything else.
    /// </summary>
    public class BoolToObjectConverter : BaseConverterOneWay
    {
        public object TrueObject { get; set; }

        public object FalseObject { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool b && b ? TrueObject : FalseObject;
    }
}
