/*
 * Base types for issue field history entries. The non-generic base holds the field template and
 * metadata, which only subclasses can set. The generic base adds an abstract typed Value that each
 * subclass supplies.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using JetBrains.Annotations;

namespace Business.Contract.Service.Issue
{
	public abstract class BaseIssueFieldHistoryInfo : IIssueFieldHistoryInfo
	{
		/// <inheritdoc />
		[NotNull]
		public IIssueFieldTemplate IssueFieldTemplate { get; protected set; }

		/// <inheritdoc />
		[CanBeNull]
		public IIssueFieldHistoryMetaData MetaData { get; protected set; }
	}

	public abstract class BaseIssueFieldHistoryInfo<TValue> : BaseIssueFieldHistoryInfo, IIssueFieldHistoryInfo<TValue>
	{
		/// <inheritdoc />
		[CanBeNull]
		public abstract TValue Value { get; }
	}
}
