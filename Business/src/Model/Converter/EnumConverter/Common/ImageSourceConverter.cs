/*
 * Maps image source text ("camera", "gallery", "unknown") to the ImageSource enum.
 */
using System.Collections.Generic;
using Business.Contract.Model.Common;
using Common.Converter.EnumConverter;

namespace Business.Model.Converter.EnumConverter.Common
{
    public class ImageSourceConverter : KeyValuePairEnumConverter<ImageSource>
    {

        /// <summary>
        /// The "unknown" key and the base's second argument both give ImageSource.Unknown.
        /// </summary>
        public ImageSourceConverter() : base(new Dictionary<string, ImageSource>
        {
            { "camera", ImageSource.Camera },
            { "gallery", ImageSource.Gallery },
            { "unknown", ImageSource.Unknown }
        }, ImageSource.Unknown)
        { }

    }
}
