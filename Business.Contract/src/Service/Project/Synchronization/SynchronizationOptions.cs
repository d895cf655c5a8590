namespace Business.Contract.Service.Project.Synchronization
{
	/// <summary>
	/// Group project synchronization options in a structure.
	/// </summary>
	public struct SynchronizationOptions
	{
		/// <summary>
		/// The synchronization mode.
		/// </summary>
		public ProjectSynchronizationMode SynchronizationMode { get; set; }

		/// <summary>
		/// The retention threshold for closed item related resources.
		/// </summary>
		public int? ClosedItemRelatedResourcesRetentionThreshold { get; set; }
	}
}
