// Stands in for Xamarin.CommunityToolkit's ListToStringConverter.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace Xamarin.CommunityToolkit.Converters
{
    /// <summary>
    /// Joins the non-empty items of a sequence with Separator (or the parameter, when it is a string).
    /// </summary>
    public class ListToStringConverter : BaseConverterOneWay
    {
        public string Separator { get; set; } = string.Empty;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            if (value is not IEnumerable enumerable)
            {
                throw new ArgumentException("Value is not a sequence", nameof(value));
            }

            var separator = parameter as string ?? Separator;
            return string.Join(separator, enumerable.Cast<object>().Select(o => o?.ToString()).Where(s => !string.IsNullOrWhiteSpace(s)));
        }
    }
}
