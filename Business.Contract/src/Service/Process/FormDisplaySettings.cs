namespace Business.Contract.Service.Process
{
	/// <summary>
	/// Customize the form information used to display the form summary.
	/// </summary>
	public struct FormDisplaySettings
	{
		/// <summary>
		/// Whether or not the form creator, also known as assignee, should be shown.
		/// </summary>
		public bool ShowFormCreatedBy { get; set; }

		/// <summary>
		/// Whether or not the form created date should be shown.
		/// </summary>
		public bool ShowFormCreatedDate { get; set; }

		/// <summary>
		/// Whether or not the form sync status should be shown.
		/// </summary>
		public bool ShowFormReceivedDate { get; set; }

		/// <summary>
		/// Whether or not the number of documents in the form should be shown.
		/// </summary>
		public bool ShowFormDocumentCount { get; set; }

		/// <summary>
		/// Whether or not the number of inner items should be shown.
		/// </summary>
		public bool ShowFormItemCount { get; set; }

		/// <summary>
		/// Whether or not the form completion should be shown.
		/// </summary>
		public bool ShowFormPercentage { get; set; }

		/// <summary>
		/// Whether or not the form status should be shown.
		/// </summary>
		public bool ShowFormStatus { get; set; }

		/// <summary>
		/// Whether or not the form template title should be shown.
		/// </summary>
		public bool ShowFormTemplateTitle { get; set; }

		/// <summary>
		/// Whether or not the form thumbnail should be shown.
		/// </summary>
		public bool ShowFormThumbnail { get; set; }
	}
}
