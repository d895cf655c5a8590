/*
 * XAML markup extension that turns a short image name into an image source for an embedded
 * resource in this assembly, choosing an SVG source for .svg names and a standard source
 * otherwise.
 */
using System;
using System.IO;
using System.Reflection;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Resource
{
    [ContentProperty("Name")]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Name { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Name == null)
            {
                return null;
            }

            // Prefixing overwrites Name, so a repeated call finds the full name and skips this
            // step. For example, "logo.png" becomes "TalreRen.Forms.Resource.Image.logo.png".
            if (!Name.StartsWith("TalreRen.Forms.Resource.Image."))
            {
                Name = "TalreRen.Forms.Resource.Image." + Name;
            }

            if (Path.GetExtension(Name).ToLowerInvariant() == ".svg")
            {
                return SvgImageSource.FromResource(Name, typeof(ImageResourceExtension).GetTypeInfo().Assembly);
            }

            return ImageSource.FromResource(Name, typeof(ImageResourceExtension).GetTypeInfo().Assembly);
        }
    }
}
