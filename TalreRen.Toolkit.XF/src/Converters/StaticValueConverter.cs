/*
 * A converter that ignores its input, target type, parameter and culture and always returns the
 * Value set on it, or null when none is set; ConvertBack throws, so it suits only one-way
 * bindings.
 */
using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    /// <summary>
    /// Gives Value whatever is bound.
    /// </summary>
    public class StaticValueConverter : ValueConverterExtension, IValueConverter
    {
        public object Value { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
