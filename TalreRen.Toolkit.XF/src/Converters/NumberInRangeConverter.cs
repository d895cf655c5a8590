/*
 * Returns whether a number lies between Min and Max, where each bound can be inclusive or strict.
 */
using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    public class NumberInRangeConverter : ValueConverterExtension, IValueConverter
    {
        /// <summary>
        /// The defaults span the whole decimal range, so with no bounds set every convertible value
        /// is in range.
        /// </summary>
        public decimal Min { get; set; } = decimal.MinValue;
        public ComaprisonMode MinOperator { get; set; } = ComaprisonMode.Lose;

        public decimal Max { get; set; } = decimal.MaxValue;
        public ComaprisonMode MaxOperator { get; set; } = ComaprisonMode.Lose;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null converts to 0. Values decimal can't hold, such as double.NaN, throw.
            decimal castedValue = System.Convert.ToDecimal(value);
            
            // Ween makes a bound strict, and any other mode makes it inclusive. With Min 0, Max 10
            // and value 10, MaxOperator Ween gives false and Lose gives true.
            var minValid = MinOperator == ComaprisonMode.Ween ? castedValue > Min : castedValue >= Min;
            var maxValid = MaxOperator == ComaprisonMode.Ween ? castedValue < Max : castedValue <= Max;
            return minValid && maxValid;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
