/*
 * Immutable issue field value, set once by the constructor. It holds an optional version
 * reference, value and metadata, all of which may be null.
 */
using JetBrains.Annotations;

namespace Business.Contract.Model.AutomationRule.Option
{
	public class IssueFieldValue
	{
		public IssueFieldValue(
			[CanBeNull] string versionReference,
			[CanBeNull] string value,
			[CanBeNull] string metaData
		)
		{
			VersionReference = versionReference;
			Value = value;
			MetaData = metaData;
		}

		[CanBeNull]
		public string VersionReference { get; }

		[CanBeNull]
		public string Value { get; }

		[CanBeNull]
		public string MetaData { get; }
	}
}
