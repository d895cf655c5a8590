namespace Business.Contract.Service.Project.Synchronization
{
	/// <summary>
	/// Group project synchronization session options in a structure.
	/// </summary>
	public struct SynchronizationSessionOptions
	{
		/// <summary>
		/// Whether or not resources should be downloaded using the paged API.
		/// </summary>
		public bool? UseResourceDownloadPaging { get; set; }

		/// <summary>
		/// The max chunk size for pulling data.
		/// </summary>
		public int? PullDataMaxChunkSize { get; set; }
	}
}
