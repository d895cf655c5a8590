using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    /// <summary>
    /// The toolkit's VariableMultiValueConverter whose true or false result is then passed through
    /// BoolToObjectConverter, when one is set.
    /// </summary>
    public class VariableMultiValueConverter : Xamarin.CommunityToolkit.Converters.VariableMultiValueConverter, IMultiValueConverter
    {
        public IValueConverter BoolToObjectConverter { get; set; }

        public new object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = base.Convert(values, targetType, parameter, culture);
            return BoolToObjectConverter?.Convert(result, targetType, parameter, culture) ?? result;
        }
    }
}
