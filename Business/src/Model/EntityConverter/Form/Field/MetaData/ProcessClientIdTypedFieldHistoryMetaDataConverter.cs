/*
 * Converts process client id field history metadata to and from JSON. Writing copies the metadata
 * into a private mapper built on the shared base mapper. Reading deserialises the JSON straight
 * into that mapper using the serializer settings passed in.
 */
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    /// <summary>
    /// Handles process client id fields. Only the input info is kept in the history JSON.
    /// </summary>
    internal class ProcessClientIdTypedFieldHistoryMetaDataConverter :
        BaseTypedFieldHistoryMetaDataConverter<IProcessClientIdFormFieldHistoryMetaData>
    {
        /// <summary>
        /// This is the content type this converter is registered for, matching the process client
        /// id field template type.
        /// </summary>
        public override Business.Contract.Model.Form.Field.FormFieldTemplateContentType HandlingFieldContentType =>
            Business.Contract.Model.Form.Field.FormFieldTemplateContentType.ProcessClientId;

        protected override object ConvertToJsonMapper(IProcessClientIdFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return ProcessClientIdFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        /// <summary>
        /// If the JSON is the literal null, DeserializeObject returns null, and that null is passed
        /// back to the caller unchanged.
        /// </summary>
        protected override IProcessClientIdFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // The deserialised mapper doubles as the returned interface instance.
            return JsonConvert.DeserializeObject<ProcessClientIdFormFieldHistoryMetaDataJsonMapper>(json,
                jsonSerializerSettings);
        }

        private class ProcessClientIdFormFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper,
            IProcessClientIdFormFieldHistoryMetaData
        {
            /// <summary>
            /// The source object is never serialised itself. Copying into a new mapper means only
            /// the mapper's declared properties reach the JSON.
            /// </summary>
            public static ProcessClientIdFormFieldHistoryMetaDataJsonMapper From(
                IProcessClientIdFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                return new ProcessClientIdFormFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = formFieldHistoryMetaData.DataInputInfo
                };
            }
        }
    }
}
