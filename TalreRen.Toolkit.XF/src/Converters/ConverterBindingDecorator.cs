/*
 * Wraps another IValueConverter and forwards both conversion directions to it. While no converter
 * is set, both directions return null.
 */
using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    /// <summary>
    /// ContentProperty lets XAML supply the wrapped converter as the element's child instead of as
    /// an attribute.
    /// </summary>
    [ContentProperty(nameof(Converter))]
    public class ConverterBindingDecorator : ValueConverterExtension, IValueConverter
    {
        /// <summary>
        /// Keeping the converter in a BindableProperty lets it be supplied through a binding, not
        /// only as a fixed value.
        /// </summary>
        public static readonly BindableProperty ConverterProperty = BindableProperty.Create(nameof(Converter), typeof(IValueConverter), typeof(ConverterBindingDecorator));

        public IValueConverter Converter
        {
            get => (IValueConverter)GetValue(ConverterProperty);
            set => SetValue(ConverterProperty, value);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converter may be unset, and then null is returned instead of an exception.
            if (Converter == null)
                return null;
            
            return Converter.Convert(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (Converter == null)
                return null;
            
            return Converter.ConvertBack(value, targetType, parameter, culture);
        }
    }
}
