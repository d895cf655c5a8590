/*
 * Converts integer form-field history metadata to and from JSON for the Integer content type.
 * Going out, ConvertToJsonMapper copies the contract data into a private mapper object and returns
 * it to the base class. Coming back, the JSON is deserialized into that same mapper type, which
 * also implements IIntegerFormFieldHistoryMetaData, so it is returned without any further step.
 */
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class IntegerTypedFieldHistoryMetaDataConverter :
        BaseTypedFieldHistoryMetaDataConverter<IIntegerFormFieldHistoryMetaData>
    {
        /// <summary>
        /// The content type this converter handles, supplied as an override of the base class
        /// member.
        /// </summary>
        public override Business.Contract.Model.Form.Field.FormFieldTemplateContentType HandlingFieldContentType =>
            Business.Contract.Model.Form.Field.FormFieldTemplateContentType.Integer;

        protected override object ConvertToJsonMapper(IIntegerFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return IntegerFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override IIntegerFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // The deserialized mapper already implements the interface, so it is returned as is.
            return JsonConvert.DeserializeObject<IntegerFormFieldHistoryMetaDataJsonMapper>(json,
                jsonSerializerSettings);
        }

        private class IntegerFormFieldHistoryMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper,
            IIntegerFormFieldHistoryMetaData
        {
            /// <summary>
            /// From sets only ComputationInfo and DataInputInfo, the two values the computable base
            /// mapper carries for an integer field.
            /// </summary>
            public static IntegerFormFieldHistoryMetaDataJsonMapper From(
                IIntegerFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                return new IntegerFormFieldHistoryMetaDataJsonMapper
                {
                    ComputationInfo = formFieldHistoryMetaData.ComputationInfo,
                    DataInputInfo = formFieldHistoryMetaData.DataInputInfo
                };
            }
        }
    }
}
