// Stands in for Xamarin.CommunityToolkit's MathExpressionConverter.
using System;
using System.Globalization;
using NCalc;

namespace Xamarin.CommunityToolkit.Converters
{
    /// <summary>
    /// Evaluates the parameter as an arithmetic expression in which x (or x0) is the value; functions
    /// may be written with or without a "Math." prefix.
    /// </summary>
    public class MathExpressionConverter : BaseConverterOneWay
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is not string expression)
            {
                throw new ArgumentException("The parameter must be the expression", nameof(parameter));
            }

            var x = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            var evaluated = new Expression(expression.Replace("Math.", string.Empty));
            evaluated.Parameters["x"] = x;
            evaluated.Parameters["x0"] = x;
            return System.Convert.ToDouble(evaluated.Evaluate(), CultureInfo.InvariantCulture);
        }
    }
}
