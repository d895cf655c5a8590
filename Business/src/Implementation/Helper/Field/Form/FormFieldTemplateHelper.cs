/*
 * Form-field version of the shared field template helper. It hands the injected typed helpers to
 * BaseFieldTemplateHelper and implements GetFieldContentType by reading the form template's
 * ContentType property.
 */
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Form.Field;
using Business.Helper.Field;
using System.Collections.Generic;

namespace Business.Implementation.Helper.Field.Form
{
    internal class FormFieldTemplateHelper : BaseFieldTemplateHelper
        <IFormFieldTemplate, IFormFieldHistory, FormFieldTemplateContentType>, IFormFieldTemplateHelper
    {
        public FormFieldTemplateHelper(
            IEnumerable<ITypedFieldTemplateHelper<IFormFieldTemplate, IFormFieldHistory, FormFieldTemplateContentType>
            > helpers) : base(helpers)
        {
        }

        protected override FormFieldTemplateContentType GetFieldContentType(IFormFieldTemplate fieldTemplate) =>
            fieldTemplate.ContentType;
    }
}
