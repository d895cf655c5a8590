/*
 * Maps a geolocation capture failure to a localized user message. Permission denied, location
 * disabled and timeout each have their own string, and anything else, including a null exception,
 * gets the general error message.
 */
using Presentation.Contract.Service.Geolocation;

namespace Presentation.Extension.Service.Geolocation
{
	public static class GeolocationCaptureExceptionExtensions
	{
		public static string ToErrorMessage(this GeolocationCaptureException geolocationCaptureException)
		{
			switch (geolocationCaptureException)
			{
				case GeolocationCapturePermissionException _:
					return Resources.i18n.Strings.GeolocationCaptureCaptureRequiredPermissionDeniedErrorMessage;
				case GeolocationCaptureLocationDisabledException _:
					return Resources.i18n.Strings.GeolocationCaptureCaptureRequiredFeatureDisabledErrorMessage;
				case GeolocationCaptureTimeoutException _:
					return Resources.i18n.Strings.GeolocationCaptureCaptureRequiredTimeoutErrorMessage;
				default:
					return Resources.i18n.Strings.GeneralErrorMessage;
			}
		}
	}
}
