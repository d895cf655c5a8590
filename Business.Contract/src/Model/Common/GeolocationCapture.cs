using System.Diagnostics.CodeAnalysis;

namespace Business.Contract.Model.Common
{
	/// <summary>
	/// Holds information about a potential geolocation capture.
	/// </summary>
	public struct GeolocationCapture
	{
		/// <summary>
		/// Constructs a captured geolocation, with information for its provider.
		/// </summary>
		public GeolocationCapture(CaptureStatus status, CaptureSource source, Geolocation? geolocation = null)
		{
			// The geolocation defaults to null, so a capture that failed can still record its
			// status and source.
			Status = status;
			Source = source;
			Geolocation = geolocation;
		}

		/// <summary>
		/// Represents the status code of the capture.
		/// </summary>
		public CaptureStatus Status { get; }

		/// <summary>
		/// Represents the source for the geolocation data.
		/// </summary>
		public CaptureSource Source { get; }

		/// <summary>
		/// The actual captured geolocation depending on the status code.
		/// </summary>
		public Geolocation? Geolocation { get; }
	}
}
