using Business.Contract.Model.Process;
using Common.Drawing;

namespace Business.Contract.Service.Process
{
	/// <summary>
	/// Information used to add a new process at a point of a drawing, with its profile and an
	/// external reference.
	/// </summary>
	public struct ProcessInfo
	{
		/// <summary>
		/// 2D coordinates of the process onto the drawing.
		/// </summary>
		public PointD Coordinates { get; set; }

		/// <summary>
		/// The process profile used to describe the settings of the process.
		/// </summary>
		public IProcessProfile ProcessProfile { get; set; }

		/// <summary>
		/// An external reference.
		/// </summary>
		public string ExternalReference { get; set; }
	}

	/// <summary>
	/// Update information for a process; a null Coordinates carries no point.
	/// </summary>
	public struct ProcessUpdateInfo
	{
		/// <summary>
		/// The coordinates of the process that points at the drawing object.
		/// </summary>
		public PointD? Coordinates { get; set; }

		/// <summary>
		/// An external reference.
		/// </summary>
		public string ExternalReference { get; set; }
	}
}
