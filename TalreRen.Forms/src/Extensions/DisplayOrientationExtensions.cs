/*
 * Converts display orientation values in both directions between the Xamarin.Essentials enum and
 * the application service contract enum, so callers above the platform layer never handle the
 * Xamarin type.
 */
using ApplicationService.Contract.Device;

namespace TalreRen.Forms.Extensions
{
	public static class DisplayOrientationExtensions
	{
		public static DisplayOrientation ToApplicationServiceEnumValue(this Xamarin.Essentials.DisplayOrientation orientation)
		{
			switch (orientation)
			{
				case Xamarin.Essentials.DisplayOrientation.Landscape:
					return DisplayOrientation.Landscape;
				case Xamarin.Essentials.DisplayOrientation.Portrait:
					return DisplayOrientation.Portrait;
				// Any other Xamarin.Essentials value, including Unknown, maps to Unknown instead
				// of throwing.
				default:
					return DisplayOrientation.Unknown;
			}
		}

		public static Xamarin.Essentials.DisplayOrientation ToXamarinEnumValue(this DisplayOrientation orientation)
		{
			switch (orientation)
			{
				case DisplayOrientation.Landscape:
					return Xamarin.Essentials.DisplayOrientation.Landscape;
				case DisplayOrientation.Portrait:
					return Xamarin.Essentials.DisplayOrientation.Portrait;
				// Same fallback in reverse, so only Landscape and Portrait survive a round trip.
				default:
					return Xamarin.Essentials.DisplayOrientation.Unknown;
			}
		}
	}
}
