/*
 * Maps geolocation capture status text to CaptureStatus. The keys are camelCase, for example
 * "permissionNotGranted" and "successMocked".
 */
using System.Collections.Generic;
using Business.Contract.Model.Common;
using Common.Converter.EnumConverter;

namespace Business.Model.Converter.EnumConverter.Common
{
    public class GeolocationCaptureStatusConverter : KeyValuePairEnumConverter<CaptureStatus>
    {
        /// <summary>
        /// Five keys are mapped, one of them "unknown". Unknown is also the second argument given
        /// to the base.
        /// </summary>
        public GeolocationCaptureStatusConverter() : base(new Dictionary<string, CaptureStatus>
        {
            { "error", CaptureStatus.Error },
            { "permissionNotGranted", CaptureStatus.PermissionNotGranted },
            { "success", CaptureStatus.Success},
            { "successMocked", CaptureStatus.SuccessMocked},
            { "unknown", CaptureStatus.Unknown }
        }, CaptureStatus.Unknown)
        { }

    }
}
