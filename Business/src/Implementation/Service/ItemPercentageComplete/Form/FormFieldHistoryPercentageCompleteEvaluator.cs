/*
 * Form-field variant of the type-dispatching percentage-complete evaluator: it reads the content
 * type straight from the form field template and passes the template and history to the injected
 * evaluator registered for that type.
 */
using System.Collections.Generic;
using Business.Contract.Model.Form.Field;
using Business.Service.ItemPercentageComplete;

namespace Business.Implementation.Service.ItemPercentageComplete.Form
{
	internal class FormFieldHistoryPercentageCompleteEvaluator : BaseItemFieldHistoryPercentageCompleteEvaluator
		<IFormFieldTemplate, FormFieldTemplateContentType, IFormFieldHistory>
	{
		public FormFieldHistoryPercentageCompleteEvaluator(
			IEnumerable<ITypedItemFieldHistoryPercentageCompleteEvaluator<IFormFieldTemplate, FormFieldTemplateContentType, IFormFieldHistory>> evaluators) :
			base(evaluators)
		{
		}

		protected override FormFieldTemplateContentType GetFieldContentType(IFormFieldTemplate fieldTemplate)
		{
			return fieldTemplate.ContentType;
		}
	}
}
