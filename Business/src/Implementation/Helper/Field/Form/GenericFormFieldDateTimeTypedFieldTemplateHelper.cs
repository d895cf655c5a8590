/*
 * Binds the generic date-time helper to form templates, form histories and their metadata types,
 * and fixes both the content type it handles and how each kind of metadata is reached.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Common.Contract.Helper;

namespace Business.Implementation.Helper.Field.Form
{
    internal class GenericFormFieldDateTimeTypedFieldTemplateHelper :
        GenericDateTimeTypedFieldTemplateHelper<IFormFieldTemplate,
            IFormFieldHistory,
            FormFieldTemplateContentType,
            IFormFieldTemplateMetaData,
            IFormFieldHistoryMetaData>
    {
        /// <summary>
        /// The history selector uses ?., so a null history yields null metadata; the template
        /// selector reads MetaData directly and expects a template.
        /// </summary>
        public GenericFormFieldDateTimeTypedFieldTemplateHelper(ICultureInfoHelper cultureInfoHelper,
            FormFieldTemplateContentType handlingFieldContentType) : base(cultureInfoHelper,
            handlingFieldContentType, t => t.MetaData, h => h?.MetaData)
        {
        }
    }
}
