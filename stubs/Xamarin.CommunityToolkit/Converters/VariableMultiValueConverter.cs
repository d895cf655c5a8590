// Stands in for Xamarin.CommunityToolkit's VariableMultiValueConverter and MultiBindingCondition.
using System;
using System.Globalization;
using System.Linq;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Converters
{
    public enum MultiBindingCondition
    {
        None,
        All,
        Any,
        Exact,
        GreaterThan,
        LessThan
    }

    /// <summary>
    /// Counts the true values among the bound ones and checks the count against ConditionType
    /// (and Count for Exact, GreaterThan and LessThan).
    /// </summary>
    public class VariableMultiValueConverter : MultiValueConverterExtension, IMultiValueConverter
    {
        public MultiBindingCondition ConditionType { get; set; }

        public int Count { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0)
            {
                return false;
            }

            var trueCount = values.Count(v => v is bool b && b);
            return ConditionType switch
            {
                MultiBindingCondition.Any => trueCount > 0,
                MultiBindingCondition.None => trueCount == 0,
                MultiBindingCondition.Exact => trueCount == Count,
                MultiBindingCondition.GreaterThan => trueCount > Count,
                MultiBindingCondition.LessThan => trueCount < Count,
                _ => trueCount == values.Length
            };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
