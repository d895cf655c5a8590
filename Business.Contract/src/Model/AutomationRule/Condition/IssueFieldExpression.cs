/*
 * Immutable condition on an issue field, set once by the constructor. It pairs an issue data
 * operator with a comparison value, an optional version reference and optional metadata.
 */
using JetBrains.Annotations;

namespace Business.Contract.Model.AutomationRule.Condition
{
	public class IssueFieldExpression
	{
		public IssueFieldExpression(
			[CanBeNull] string versionReference, 
			IssueDataExpressionOperator @operator, 
			string value, 
			[CanBeNull] string metaData)
		{
			VersionReference = versionReference;
			Operator = @operator;
			Value = value;
			MetaData = metaData;
		}

		[CanBeNull] 
		public string VersionReference { get; }
		
		public IssueDataExpressionOperator Operator { get; }

		[CanBeNull]
		public string Value { get; }
		
		[CanBeNull]
		public string MetaData { get; }
	}
}
