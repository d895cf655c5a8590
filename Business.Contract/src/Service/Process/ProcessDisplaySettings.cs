namespace Business.Contract.Service.Process
{
	/// <summary>
	/// Decide what part of the process to show
	/// </summary>
	public struct ProcessDisplaySettings
	{
		/// <summary>
		/// Whether or not the drawing title should be shown.
		/// </summary>
		public bool ShowDrawingTitle { get; set; }

		/// <summary>
		/// Whether or not the location title should be shown.
		/// </summary>
		public bool ShowLocationTitle { get; set; }

		/// <summary>
		/// Whether or not the process client id, also known as Number or Reading ID, should be shown.
		/// </summary>
		public bool ShowProcessClientId { get; set; }

		/// <summary>
		/// Whether or not the process creator, also known as assignee, should be shown.
		/// </summary>
		public bool ShowProcessCreatedBy { get; set; }

		/// <summary>
		/// Whether or not the process created date should be shown.
		/// </summary>
		public bool ShowProcessCreatedDate { get; set; }

		/// <summary>
		/// Whether or not the process sync status should be shown.
		/// </summary>
		public bool ShowProcessReceivedDate { get; set; }

		/// <summary>
		/// Whether or not the number of documents should be shown.
		/// </summary>
		public bool ShowProcessDocumentCount { get; set; }

		/// <summary>
		/// Whether or not the number of unique forms should be shown.
		/// </summary>
		public bool ShowProcessItemCount { get; set; }

		/// <summary>
		/// Whether or not the process completion should be shown.
		/// </summary>
		public bool ShowProcessPercentage { get; set; }

		/// <summary>
		/// Whether or not the process status should be shown.
		/// </summary>
		public bool ShowProcessStatus { get; set; }

		/// <summary>
		/// Whether or not the process title should be shown.
		/// </summary>
		public bool ShowProcessTitle { get; set; }

		/// <summary>
		/// Whether or not the process subtitle should be shown.
		/// </summary>
		public bool ShowProcessSubtitle { get; set; }

		/// <summary>
		/// Whether or not the process label should be shown.
		/// </summary>
		public bool ShowProcessLabel { get; set; }

		/// <summary>
		/// Whether or not the process thumbnail should be shown.
		/// </summary>
		public bool ShowProcessThumbnail { get; set; }

		/// <summary>
		/// The form display settings.
		/// </summary>
		public FormDisplaySettings FormDisplaySettings { get; set; }
	}
}
