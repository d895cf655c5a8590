using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Issue.Status;
using Common.Drawing;
using JetBrains.Annotations;

namespace Business.Contract.Service.Issue
{
	/// <summary>
	/// Information used to add a new issue at a point of a drawing with a given issue profile.
	/// </summary>
	public struct IssueInfo
	{
		/// <summary>
		/// 2D coordinates of the issue onto the drawing.
		/// </summary>
		public PointD Coordinates { get; set; }

		/// <summary>
		/// The issue profile used to describe the settings of the issue.
		/// </summary>
		public IIssueProfile IssueProfile { get; set; }
	}

	/// <summary>
	/// Update information used to modify issues.
	/// </summary>
	public struct IssueUpdateInfo
	{
		/// <summary>
		/// The coordinates of the issue that points at the drawing object.
		/// Use null to leave unchanged, or to remove point.
		/// </summary>
		public PointD? Coordinates { get; set; }
	}

	/// <summary>
	/// Information used when changing the state of an issue.
	/// </summary>
	public struct IssueStatusHistoryInfo
	{
		/// <summary>
		/// A note describing the reason for status change.
		/// </summary>
		public string Note { get; set; }

		/// <summary>
		/// The new status to assigne to the issue.
		/// </summary>
		public IIssueStatus IssueStatus { get; set; }
	}
}
