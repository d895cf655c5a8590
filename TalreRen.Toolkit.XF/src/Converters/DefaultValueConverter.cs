/*
 * Passes the bound value through unchanged unless it is null, in which case the converter
 * parameter is returned as a fallback.
 */
using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    public class DefaultValueConverter : ValueConverterExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only null triggers the fallback; an empty string or 0 passes through as is.
            return value ?? parameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
