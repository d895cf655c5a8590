using JetBrains.Annotations;

namespace Business.Contract.Model.Common
{
	/// <summary>
	/// Describes a geographical location of a point using the WGS84 reference ellipsoid.
	/// May optionally also hold information regarding the altitude and the horizontal accuracy.
	/// </summary>
	public struct Geolocation
	{
		/// <summary>
		/// Latitude and longitude are required; altitude and horizontal accuracy stay null when the
		/// source did not provide them.
		/// </summary>
		public Geolocation(double latitude, double longitude, [CanBeNull] double? altitude, [CanBeNull] double? horizontalAccuracy)
		{
			Latitude = latitude;
			Longitude = longitude;
			Altitude = altitude;
			HorizontalAccuracy = horizontalAccuracy;
		}

		/// <summary>
		/// The geodetic latitude coordinate, in decimal degrees.
		/// </summary>
		public double Latitude { get; }

		/// <summary>
		/// The geodetic longitude coordinate, in decimal degrees.
		/// </summary>
		public double Longitude { get; }

		/// <summary>
		/// The ellipsoidal height component, in meters.
		/// </summary>
		[CanBeNull]
		public double? Altitude { get; }

		/// <summary>
		/// The horizontal accuracy, in meters.
		/// </summary>
		[CanBeNull]
		public double? HorizontalAccuracy { get; }
	}
}
