/*
 * Form field history entry whose value is a string, which may be null. The template, value and
 * metadata are all set once in the constructor.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Contract.Service.Form
{
	public sealed class StringBasedFormFieldHistoryInfo : BaseFormFieldHistoryInfo<string>
	{
		public StringBasedFormFieldHistoryInfo(IFormFieldTemplate formFieldTemplate, string value, IFormFieldHistoryMetaData meta)
		{
			FormFieldTemplate = formFieldTemplate;
			Value = value;
			MetaData = meta;
		}
		
		/// <inheritdoc/>
		public override string Value { get; }
	}
}
