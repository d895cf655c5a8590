/*
 * Maps geolocation capture source text ("device", "exif", "unknown") to CaptureSource.
 */
using System.Collections.Generic;
using Business.Contract.Model.Common;
using Common.Converter.EnumConverter;

namespace Business.Model.Converter.EnumConverter.Common
{
    public class GeolocationCaptureSourceConverter : KeyValuePairEnumConverter<CaptureSource>
    {
        /// <summary>
        /// Unknown is both mapped from the "unknown" key and passed to the base as the second
        /// argument.
        /// </summary>
        public GeolocationCaptureSourceConverter() : base(new Dictionary<string, CaptureSource>
        {
            { "device", CaptureSource.Device },
            { "exif", CaptureSource.Exif },
            { "unknown", CaptureSource.Unknown }
        }, CaptureSource.Unknown)
        { }

    }
}
