/*
 * Divides a number by Divider on the way to the view and multiplies by it on the way back. Values
 * pass untouched while Divider is null.
 */
using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    public class NumberDividerConverter : ValueConverterExtension, IValueConverter
    {
        public double? Divider { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!Divider.HasValue)
                return value;
            var d = Divider.Value;

            // The int is promoted to double, so 7 with Divider 2 gives 3.5, not 3.
            if(value is int)
            {
                var i = (int)value;
                return i / d;
            }
            // Other numbers and numeric strings go through decimal, then double. Convert.ToDecimal
            // returns 0 for null and throws for unconvertible values. A Divider of 0 follows
            // double rules and yields infinity or NaN.
            var number = System.Convert.ToDecimal(value);
            return (double)number / d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!Divider.HasValue)
                return value;
            var d = Divider.Value;

            if (value is int)
            {
                var i = (int)value;
                // Mirrors Convert, so 3.5 times 2 returns 7.0 as a double, not as an int.
                return i * d;
            }
            var number = System.Convert.ToDecimal(value);
            return (double)number * d;
        }
    }
}
