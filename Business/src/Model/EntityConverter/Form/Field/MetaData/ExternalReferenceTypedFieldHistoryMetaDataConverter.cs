/*
 * Converts external-reference form field history metadata to and from JSON for fields whose
 * template content type is ExternalReference. The private mapper implements
 * IExternalReferenceFormFieldHistoryMetaData on the plain, non-computable mapper base. Writing
 * copies just the data input info into a new mapper, and reading returns the deserialized mapper
 * directly as the contract object.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class ExternalReferenceTypedFieldHistoryMetaDataConverter
        : BaseTypedFieldHistoryMetaDataConverter<IExternalReferenceFormFieldHistoryMetaData>
    {
        public override FormFieldTemplateContentType HandlingFieldContentType =>
            FormFieldTemplateContentType.ExternalReference;

        protected override object ConvertToJsonMapper(
            IExternalReferenceFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return ExternalReferenceFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override IExternalReferenceFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // The result is the mapper instance itself, so no extra object is built on read.
            return JsonConvert.DeserializeObject<ExternalReferenceFormFieldHistoryMetaDataJsonMapper>(json,
                jsonSerializerSettings);
        }

        private class ExternalReferenceFormFieldHistoryMetaDataJsonMapper
            : BaseFieldHistoryMetaDataJsonMapper, IExternalReferenceFormFieldHistoryMetaData
        {
            public static ExternalReferenceFormFieldHistoryMetaDataJsonMapper From(
                IExternalReferenceFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                // DataInputInfo is the only value copied. Anything else the source object exposes
                // is not written by this mapper.
                return new ExternalReferenceFormFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = formFieldHistoryMetaData.DataInputInfo
                };
            }
        }
    }
}
