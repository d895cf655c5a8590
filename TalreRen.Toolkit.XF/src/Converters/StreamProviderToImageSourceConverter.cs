using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions.Internals;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Converters
{
    /// <summary>
    /// Turns a stream provider (Func&lt;Stream&gt;, or Func&lt;Task&lt;Stream&gt;&gt; for one
    /// loaded asynchronously) into an ImageSource that opens it; anything else gives null.
    /// </summary>
    public class StreamProviderToImageSourceConverter : ValueConverterExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case Func<Stream> streamProvider:
                    return ImageSource.FromStream(streamProvider);
                case Func<Task<Stream>> asyncStreamProvider:
                    return ImageSource.FromStream(_ => asyncStreamProvider());
                default:
                    return null;
            }
        }

        /// <summary>
        /// An image source gives no stream provider back. Forms asks on each change of a two-way bound
        /// target (ThumbnailImage.ImageSource is one): nothing is given back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
