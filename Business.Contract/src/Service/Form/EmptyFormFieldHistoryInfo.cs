/*
 * Form field history entry with no value. It records only the field template and the metadata
 * passed to the constructor.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using JetBrains.Annotations;

namespace Business.Contract.Service.Form
{
	public sealed class EmptyFormFieldHistoryInfo : BaseFormFieldHistoryInfo, IEmptyFieldHistoryInfo
	{
		public EmptyFormFieldHistoryInfo([NotNull] IFormFieldTemplate formFieldTemplate, [NotNull] IFormFieldHistoryMetaData meta)
		{
			FormFieldTemplate = formFieldTemplate;
			MetaData = meta;
		}
	}
}
