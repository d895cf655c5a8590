/*
 * Binds the generic decimal helper to form templates and histories for the given content type.
 * Template metadata is reached through MetaData, and no history metadata selector is passed.
 */
using Business.Contract.Model.Form.Field;

namespace Business.Implementation.Helper.Field.Form
{
    internal class GenericFormFieldDecimalTypedFieldTemplateHelper :
        GenericDecimalTypedFieldTemplateHelper<IFormFieldTemplate,
            IFormFieldHistory,
            FormFieldTemplateContentType,
            IFormFieldTemplateMetaData>
    {
        public GenericFormFieldDecimalTypedFieldTemplateHelper(FormFieldTemplateContentType handlingFieldContentType)
            : base(handlingFieldContentType, t => t.MetaData)
        {
        }
    }
}
