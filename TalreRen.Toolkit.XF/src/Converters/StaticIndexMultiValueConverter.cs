using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    /// <summary>
    /// Gives the bound value at Index, so a multi-binding can re-evaluate on its other values but
    /// pass on only one.
    /// </summary>
    public class StaticIndexMultiValueConverter : MultiValueConverterExtension, IMultiValueConverter
    {
        public int Index { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values[Index];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
