// Stands in for FFImageLoading.Svg.Forms' SvgCachedImage and SvgImageSource.
using System.Reflection;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    /// <summary>
    /// A cached image that also takes SVG sources.
    /// </summary>
    public class SvgCachedImage : CachedImage
    {
    }

    /// <summary>
    /// An SVG image read from a stream.
    /// </summary>
    public class SvgImageSource : StreamImageSource
    {
        /// <summary>
        /// The SVG embedded in the assembly under the given resource name.
        /// </summary>
        public static SvgImageSource FromResource(string resource, Assembly resolvingAssembly) =>
            new SvgImageSource { Stream = token => System.Threading.Tasks.Task.FromResult(resolvingAssembly.GetManifestResourceStream(resource)) };
    }
}
