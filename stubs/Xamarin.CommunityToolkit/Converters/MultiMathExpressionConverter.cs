// Stands in for Xamarin.CommunityToolkit's MultiMathExpressionConverter.
using System;
using System.Globalization;
using NCalc;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Converters
{
    /// <summary>
    /// Evaluates the parameter as an arithmetic expression in which x0, x1, ... are the values;
    /// functions may be written with or without a "Math." prefix.
    /// </summary>
    public class MultiMathExpressionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var evaluated = new Expression(((string)parameter).Replace("Math.", string.Empty));
            for (var i = 0; i < values.Length; i++)
            {
                evaluated.Parameters["x" + i] = System.Convert.ToDouble(values[i], CultureInfo.InvariantCulture);
            }

            return System.Convert.ToDouble(evaluated.Evaluate(), CultureInfo.InvariantCulture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
