using System;
using System.Globalization;
using System.IO;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    /// <summary>
    /// Turns a stream into an ImageSource that reads it; anything else gives null.
    /// </summary>
    public class StreamToImageSourceConverter : ValueConverterExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is Stream stream ? ImageSource.FromStream(() => stream) : null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
