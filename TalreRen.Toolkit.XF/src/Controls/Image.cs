/*
 * An Image control that adds nothing to SvgCachedImage, exposing it under this namespace.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TalreRen.Toolkit.XF.Controls
{
    public class Image : SvgCachedImage
    {
        public Image()
        {
        }
    }
}
