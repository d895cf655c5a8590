using System;

namespace Business.Contract.Service.Project
{
	/// <summary>
	/// Information about the last synchronization of a project.
	/// </summary>
	public struct ProjectLastSynchronizationInfo
	{
		/// <summary>
		/// The starting point of the synchronization.
		/// </summary>
		public DateTimeOffset StartingDate { get; set; }

		/// <summary>
		/// The ending point of the synchronization.
		/// </summary>
		public DateTimeOffset EndingDate { get; set; }
	}
}
