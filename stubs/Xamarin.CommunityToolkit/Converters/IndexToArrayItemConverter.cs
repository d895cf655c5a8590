// Stands in for Xamarin.CommunityToolkit's IndexToArrayItemConverter.
using System;
using System.Globalization;

namespace Xamarin.CommunityToolkit.Converters
{
    /// <summary>
    /// The item of the parameter array at the index given as value; back, the index of the item.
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

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            parameter is Array array ? Array.IndexOf(array, value) : throw new ArgumentException("Parameter is not an array", nameof(parameter));
    }
}
