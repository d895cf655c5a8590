/*
 * Immutable condition on a form field, set once by the constructor. It pairs a form data operator
 * with a comparison value, an optional version reference and optional metadata.
 */
using JetBrains.Annotations;

namespace Business.Contract.Model.AutomationRule.Condition
{
	public class FormFieldExpression
	{
		public FormFieldExpression(
			[CanBeNull] string versionReference, 
			FormDataExpressionOperator @operator, 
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
		
		public FormDataExpressionOperator Operator { get; }
		
		[CanBeNull]
		public string Value { get; }
		
		[CanBeNull]
		public string MetaData { get; }
	}
}
