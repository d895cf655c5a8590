/*
 * Binds the generic link helper to form templates. The content type is always
 * FormFieldTemplateContentType.Link, so callers pass none; template metadata is read through
 * MetaData.
 */
using Business.Contract.Model.Form.Field;

namespace Business.Implementation.Helper.Field.Form
{
    internal class GenericFormFieldLinkTypedFieldTemplateHelper :
        GenericLinkTypedFieldTemplateHelper<IFormFieldTemplate,
            IFormFieldHistory,
            FormFieldTemplateContentType,
            IFormFieldTemplateMetaData>
    {
        public GenericFormFieldLinkTypedFieldTemplateHelper() : base(FormFieldTemplateContentType.Link,
            t => t.MetaData)
        {
        }
    }
}
