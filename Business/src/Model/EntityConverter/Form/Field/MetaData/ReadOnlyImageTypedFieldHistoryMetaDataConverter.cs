/*
 * Converts read-only image form-field history metadata to and from JSON for the ReadOnlyImage
 * content type. From builds a private mapper on BaseImageFieldHistoryMetaDataJsonMapper, and
 * ConvertToJsonMapper returns it for writing. Deserialized JSON comes back as that mapper, which
 * implements IReadOnlyImageFormFieldHistoryMetaData and is returned directly.
 */
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class ReadOnlyImageTypedFieldHistoryMetaDataConverter :
        BaseTypedFieldHistoryMetaDataConverter<IReadOnlyImageFormFieldHistoryMetaData>
    {
        public override Business.Contract.Model.Form.Field.FormFieldTemplateContentType HandlingFieldContentType =>
            Business.Contract.Model.Form.Field.FormFieldTemplateContentType.ReadOnlyImage;

        protected override object ConvertToJsonMapper(IReadOnlyImageFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return ReadOnlyImageFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override IReadOnlyImageFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // No conversion step follows, because the mapper already implements the interface.
            return JsonConvert.DeserializeObject<ReadOnlyImageFormFieldHistoryMetaDataJsonMapper>(json,
                jsonSerializerSettings);
        }

        private class ReadOnlyImageFormFieldHistoryMetaDataJsonMapper : BaseImageFieldHistoryMetaDataJsonMapper,
            IReadOnlyImageFormFieldHistoryMetaData
        {
            /// <summary>
            /// From copies DataInputInfo and ImageType only; unlike the computable mappers, it sets
            /// no ComputationInfo.
            /// </summary>
            public static ReadOnlyImageFormFieldHistoryMetaDataJsonMapper From(
                IReadOnlyImageFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                return new ReadOnlyImageFormFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = formFieldHistoryMetaData.DataInputInfo,
                    ImageType = formFieldHistoryMetaData.ImageType
                };
            }
        }
    }
}
