/*
 * Returns NullConverterValue for null input and hands every other value to InnerConverter.
 */
using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    public class HandleNullValueConverter : ValueConverterExtension, IValueConverter
    {
        public object NullConverterValue { get; set; }
        public IValueConverter InnerConverter { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)

        {
            if (value == null)
                return NullConverterValue;
            // InnerConverter must be set whenever non-null values arrive, or this call throws
            // NullReferenceException.
            return InnerConverter.Convert(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
