/*
 * Turns a System.Drawing.Color or a Xamarin.Forms.Color into a SolidColorBrush, and turns a brush
 * back into its color.
 */
using System;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    public class ColorToBrushConverter : ValueConverterExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // System.Drawing channels are bytes, so each is divided by 255f into the 0–1 range: R
            // 255 gives 1.0 and R 51 gives 0.2. Any other input becomes default(Color).
            var xumColor = value switch
            {
                System.Drawing.Color color => new Color(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f),
                Xamarin.Forms.Color col => col,
                _ => default
            };
            return new SolidColorBrush(xumColor);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that isn't a SolidColorBrush makes this cast throw InvalidCastException.
            var brush = (SolidColorBrush)value;
            return brush.Color;
        }
    }
}
