/*
 * Converts created-by-user field history metadata to and from JSON for the CreatedByUser content
 * type. The JSON holds the data-input info and the user id. ToJson goes through From to build the
 * private mapper, while FromJson deserializes into that mapper and returns it directly as the
 * metadata, because it implements the interface. Metadata of another type is written by the base
 * as an empty object.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class CreatedByUserTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<ICreatedByUserFormFieldHistoryMetaData>
    {
        public override FormFieldTemplateContentType HandlingFieldContentType => FormFieldTemplateContentType.CreatedByUser;

        protected override object ConvertToJsonMapper(ICreatedByUserFormFieldHistoryMetaData formFieldHistoryMetaData)
            => CreatedByUserFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);

        protected override ICreatedByUserFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
            => JsonConvert.DeserializeObject<CreatedByUserFormFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);

        private class CreatedByUserFormFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, ICreatedByUserFormFieldHistoryMetaData
        {
            /// <summary>
            /// No NullValueHandling is set on this attribute, so whether a null id is written
            /// depends on the settings passed in.
            /// </summary>
            [JsonProperty("userId")]
            public string UserId { get; set; }

            /// <summary>
            /// Copies only the data-input info and user id, because this mapper has no computation
            /// fields.
            /// </summary>
            public static CreatedByUserFormFieldHistoryMetaDataJsonMapper From(ICreatedByUserFormFieldHistoryMetaData formFieldHistoryMetaData)
                => new CreatedByUserFormFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = formFieldHistoryMetaData.DataInputInfo,
                    UserId = formFieldHistoryMetaData.UserId
                };
        }
    }
}
