/*
 * Converts form field history metadata to and from JSON, taking the form field template content
 * type on each call. Reading returns an unresolved wrapper and accepts an optional conversion
 * context, which is null by default.
 */
using Business.Model.MetaDataConverter;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal interface IFormFieldHistoryMetaDataConverter
    {
        IUnresolvedMetaData<IFormFieldHistoryMetaData> FromJson(
            string                     json,
            FormFieldTemplateContentType contentType,
            IConversionContext           conversionContext = default
        );

        string ToJson(
            FormFieldTemplateContentType contentType,
            IFormFieldHistoryMetaData      metaData
        );
    }
}
