/*
 * Issue field history entry for an image. Its value is a delegate returning a Stream, so the image
 * content is produced only when the delegate is invoked.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using System;
using System.IO;

namespace Business.Contract.Service.Issue
{
	public sealed class ImageBasedIssueFieldHistoryInfo : BaseIssueFieldHistoryInfo<Func<Stream>>
	{
		public ImageBasedIssueFieldHistoryInfo(IIssueFieldTemplate issueFieldTemplate, Func<Stream> value, IIssueFieldHistoryMetaData meta)
		{
			IssueFieldTemplate = issueFieldTemplate;
			Value = value;
			MetaData = meta;
		}

		/// <inheritdoc/>
		public override Func<Stream> Value { get; }

		/// <summary>
		/// Builds an entry with a null Value. Readers must check Value for null before invoking it,
		/// or the call throws NullReferenceException.
		/// </summary>
		public static ImageBasedIssueFieldHistoryInfo Clear(IIssueFieldTemplate issueFieldTemplate, IIssueFieldHistoryMetaData meta)
		{
			return new ImageBasedIssueFieldHistoryInfo(issueFieldTemplate, null, meta);
		}
	}
}
