/*
 * Converts pass/fail/NA field history metadata to and from JSON through a private mapper: outgoing
 * metadata is copied into the mapper before it is serialised, and incoming JSON is read straight
 * into the mapper with whatever settings the caller passes in.
 */
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    /// <summary>
    /// Handles pass/fail/NA fields. Only the input info is kept in the history JSON.
    /// </summary>
    internal class PassFailNaTypedFieldHistoryMetaDataConverter :
        BaseTypedFieldHistoryMetaDataConverter<IPassFailNaFormFieldHistoryMetaData>
    {
        /// <summary>
        /// The content type this converter reports as the one it handles.
        /// </summary>
        public override Business.Contract.Model.Form.Field.FormFieldTemplateContentType HandlingFieldContentType =>
            Business.Contract.Model.Form.Field.FormFieldTemplateContentType.PassFailNa;

        protected override object ConvertToJsonMapper(IPassFailNaFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return PassFailNaFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override IPassFailNaFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // The deserialised mapper doubles as the returned interface instance.
            return JsonConvert.DeserializeObject<PassFailNaFormFieldHistoryMetaDataJsonMapper>(json,
                jsonSerializerSettings);
        }

        private class PassFailNaFormFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper,
            IPassFailNaFormFieldHistoryMetaData
        {
            public static PassFailNaFormFieldHistoryMetaDataJsonMapper From(
                IPassFailNaFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                // Only DataInputInfo is copied, and this mapper declares no properties of its own,
                // so the JSON holds only what the base mapper carries.
                return new PassFailNaFormFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = formFieldHistoryMetaData.DataInputInfo
                };
            }
        }
    }
}
