using ApplicationService.Contract.AR;
using ApplicationService.Resources.i18n;

namespace ApplicationService.Extension {
	public static class DistanceUnitExtensions {
		/// <summary>
		/// Converts the provided distance (which is assumed to be in meter) into the given unit
		/// </summary>
		public static double ConvertFromMeter(this DistanceUnit unit, double distanceInMeter) {
			return distanceInMeter * unit.GetFactor();
		}

		/// <summary>
		/// Converts the provided distance (which is assumed to be in the given unit) into meter
		/// </summary>
		public static double ConvertToMeter(this DistanceUnit unit, double distanceInUnit) {
			// Dividing by the factor inverts ConvertFromMeter; for example, 150 cm gives 1.5 m.
			return distanceInUnit / unit.GetFactor();
		}

		/// <summary>
		/// Gets the factor of the given distance unit where the factor is the numeric representation used when converting from meter into the target unit
		/// </summary>
		public static double GetFactor(this DistanceUnit unit) {
			// The factor is held as a float, so the inch value is widened to double with float
			// precision.
			float p;

			switch (unit) {
				case DistanceUnit.Centimeter:
					p = 100;
					break;
				case DistanceUnit.Inch:
					// Inches per meter; for example, 2 m converts to about 78.74 in.
					p = 39.37008f;
					break;
				// Meter and any unlisted unit use a factor of 1, so values pass through unchanged.
				default:
					p = 1f;
					break;
			}

			return p;
		}

		public static string GetLocalizedUnit(this DistanceUnit unit) {
			string s;

			switch (unit) {
				case DistanceUnit.Centimeter:
					s = Strings.DistanceUnitCentimeterUnitName;
					break;
				case DistanceUnit.Inch:
					s = Strings.DistanceUnitInchUnitName;
					break;
				default:
					s = Strings.DistanceUnitMeterUnitName;
					break;
			}

			return s;
		}

		public static string FormatFromMeter(this DistanceUnit unit, double distanceInMeter) {
			string s;

			switch (unit) {
				case DistanceUnit.Centimeter:
					s = Strings.DistanceUnitCentimeterFormat;

					break;
				case DistanceUnit.Inch:
					s = Strings.DistanceUnitInchFormat;

					break;
				default:
					s = Strings.DistanceUnitMeterFormat;

					break;
			}

			// The localized format string receives the value already converted into the target
			// unit.
			return string.Format(s, ConvertFromMeter(unit, distanceInMeter));
		}
	}
}
