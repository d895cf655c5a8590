/*
 * Groups the issue field conditions for one issue template, identified by its code. The
 * constructor keeps the condition sequence as passed, without enumerating it.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Business.Contract.Model.AutomationRule.Condition
{
	public class ExpressionsOfIssue
	{
		public ExpressionsOfIssue(
			[NotNull] string issueTemplateCode, 
			[NotNull] IEnumerable<IssueFieldExpression> conditions)
		{
			IssueTemplateCode = issueTemplateCode;
			Conditions = conditions;
		}

		[NotNull] 
		public string IssueTemplateCode { get; }
		
		[NotNull]
		public IEnumerable<IssueFieldExpression> Conditions { get; }
	}
}
