/*
 * Toggles between two enum values. Input equal to FirstEnumValue yields SecondEnumValue, and any
 * other enum value yields FirstEnumValue. Both directions use this same mapping.
 */
using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    public class InvertEnumValueConverter : ValueConverterExtension, IValueConverter
    {
        public object FirstEnumValue { get; set; }

        public object SecondEnumValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Enum enumValue)
            {
                // Enum.Equals is true only for a boxed value of the same enum type and value. With
                // First = A and Second = B, A gives B, B gives A, and C gives A.
                if (!enumValue.Equals(FirstEnumValue))
                {
                    return FirstEnumValue;
                }

                return SecondEnumValue;
            }

            // Null and non-enum values such as strings throw here.
            throw new ArgumentException("Value is not an enum value", nameof(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Enum enumValue)
            {
                if (!enumValue.Equals(FirstEnumValue))
                {
                    return FirstEnumValue;
                }

                return SecondEnumValue;
            }

            throw new ArgumentException("Value is not a valid ", nameof(value));
        }
    }
}
