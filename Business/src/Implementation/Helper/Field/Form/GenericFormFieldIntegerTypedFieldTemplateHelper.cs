/*
 * Binds the generic integer helper to form templates and histories for the content type chosen at
 * construction. No metadata selectors are supplied.
 */
using Business.Contract.Model.Form.Field;

namespace Business.Implementation.Helper.Field.Form
{
    internal class GenericFormFieldIntegerTypedFieldTemplateHelper :
        GenericIntegerTypedFieldTemplateHelper<IFormFieldTemplate,
            IFormFieldHistory,
            FormFieldTemplateContentType>
    {
        public GenericFormFieldIntegerTypedFieldTemplateHelper(FormFieldTemplateContentType handlingFieldContentType)
            : base(handlingFieldContentType)
        {
        }
    }
}
