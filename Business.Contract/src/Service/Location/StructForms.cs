using System.Collections.Generic;
using Common.Drawing;

namespace Business.Contract.Service.Location
{
	/// <summary>
	/// Information regarding a location, used for adding new
	/// location to a drawing.
	/// </summary>
	public struct LocationInfo
	{
		/// <summary>
		/// The location's coordinates, mapped onto a drawing.
		/// </summary>
		public PointD Coordinates { get; set; }

		/// <summary>
		/// The title of the location.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// An external reference to the location.
		/// </summary>
		public string ExternalReference { get; set; }

		/// <summary>
		/// The tags that will be added to the location.
		/// </summary>
		public IEnumerable<string> Tags { get; set; }
	}

	/// <summary>
	/// Information used to update a location.
	/// </summary>
	public struct LocationUpdateInfo
	{
		/// <summary>
		/// The location's coordinates, mapped onto a drawing.
		/// </summary>
		public PointD? Coordinates { get; set; }

		/// <summary>
		/// The title of the location.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// An external reference to the location.
		/// </summary>
		public string ExternalReference { get; set; }

		/// <summary>
		/// The tags that will be added to the location.
		/// </summary>
		public IEnumerable<string> Tags { get; set; }
	}
}
