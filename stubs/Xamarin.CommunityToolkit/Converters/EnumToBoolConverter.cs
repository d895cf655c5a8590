// Stands in for Xamarin.CommunityToolkit's EnumToBoolConverter.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Xamarin.CommunityToolkit.Converters
{
    /// <summary>
    /// True when the enum value is one of TrueValues; with no TrueValues, when it equals the parameter.
    /// A value that is not an enum gives false.
    /// </summary>
    public class EnumToBoolConverter : BaseConverterOneWay
    {
        public IList<Enum> TrueValues { get; set; } = new List<Enum>();

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not Enum enumValue)
            {
                return false;
            }

            return TrueValues.Count == 0 ? Equals(enumValue, parameter) : TrueValues.Contains(enumValue);
        }
    }
}
