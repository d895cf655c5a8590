namespace Business.Contract.Service.Issue
{
	/// <summary>
	/// Decide what part of the issue to show
	/// </summary>
	public struct IssueDisplaySettings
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
		/// Whether or not the issue client id, also known as Number or Reading ID, should be shown.
		/// </summary>
		public bool ShowIssueClientId { get; set; }

		/// <summary>
		/// Whether or not the issue status should be shown.
		/// </summary>
		public bool ShowIssueStatus { get; set; }

		/// <summary>
		/// Whether or not the issue creator, also known as assignee, should be shown.
		/// </summary>
		public bool ShowIssueCreatedBy { get; set; }

		/// <summary>
		/// Whether or not the issue created date should be shown.
		/// </summary>
		public bool ShowIssueCreatedDate { get; set; }

		/// <summary>
		/// Whether or not the issue sync status should be shown.
		/// </summary>
		public bool ShowIssueReceivedDate { get; set; }

		/// <summary>
		/// Whether or not the issue completion should be shown.
		/// </summary>
		public bool ShowIssuePercentage { get; set; }

		/// <summary>
		/// Whether or not the issue title should be shown.
		/// </summary>
		public bool ShowIssueTitle { get; set; }

		/// <summary>
		/// Whether or not the issue subtitle should be shown.
		/// </summary>
		public bool ShowIssueSubtitle { get; set; }

		/// <summary>
		/// Whether or not the issue thumbnail should be shown.
		/// </summary>
		public bool ShowIssueThumbnail { get; set; }

		/// <summary>
		/// Whether or not the issue label should be shown.
		/// </summary>
		public bool ShowIssueLabel { get; set; }

		/// <summary>
		/// Whether or not the number of form items should be shown.
		/// </summary>
		public bool ShowIssueItemCount { get; set; }

		/// <summary>
		/// Whether or not the number of documents should be shown.
		/// </summary>
		public bool ShowIssueDocumentCount { get; set; }
	}
}
