// Stands in for Xamarin.CommunityToolkit's IndexToArrayItemConverter.
using System;
using System.Globalization;

namespace Xamarin.CommunityToolkit.Converters
{
    /// <summary>
    /// The item of the parameter array at the index given as value.
    /// </summary>
    public class IndexToArrayItemConverter : BaseConverterOneWay
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not int index || parameter is not Array array)
            {
                throw new ArgumentException("Value must be an int and the parameter an array");
            }

            if (index < 0 || index >= array.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(value), "Index is outside the array");
            }

            return array.GetValue(index);
        }
    }
}
