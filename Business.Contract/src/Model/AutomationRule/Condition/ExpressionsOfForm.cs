/*
 * Groups the form field conditions for one form template, identified by its code. The constructor
 * keeps the condition sequence as passed, without enumerating it.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Business.Contract.Model.AutomationRule.Condition
{
	public class ExpressionsOfForm
	{
		public ExpressionsOfForm(
			[NotNull] string formTemplateCode, 
			[NotNull] IEnumerable<FormFieldExpression> conditions)
		{
			FormTemplateCode = formTemplateCode;
			Conditions = conditions;
		}

		[NotNull] 
		public string FormTemplateCode { get; }
		
		[NotNull]
		public IEnumerable<FormFieldExpression> Conditions { get; }
	}
}
