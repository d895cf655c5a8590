using System.Collections.Generic;
using Business.Contract.Model.Issue;
using Business.Contract.Model.User;

namespace Business.Contract.Service.Issue
{
	/// <summary>
	/// Information needed in order to add a new comment to
	/// the issue board.
	/// </summary>
	public struct CommentInfo
	{
		/// <summary>
		/// The content of the comment.
		/// </summary>
		public string Content { get; set; }

		/// <summary>
		/// The comment the new comment is replying to,
		/// if any. If null, the comment is posted in the
		/// comment board directly.
		/// </summary>
		public IIssueComment InResponseOf { get; set; }

		/// <summary>
		/// The users that are shown as a mention in the comment.
		/// </summary>
		public IEnumerable<IUser> MentionedUsers { get; set; }
	}

	/// <summary>
	/// Information needed in order to update an existing comment in the
	/// issue board.
	/// </summary>
	public struct CommentUpdateInfo
	{
		/// <summary>
		/// The new content of the comment.
		/// </summary>
		public string Content { get; set; }

		/// <summary>
		/// The users that are shown as a mention in the comment.
		/// </summary>
		public IEnumerable<IUser> MentionedUsers { get; set; }
	}
}
