/*
 * Converts read-only decimal form-field history metadata to and from JSON for the ReadOnlyDecimal
 * content type. ConvertToJsonMapper hands the base class a private mapper built by From.
 * ConvertToFieldHistoryMetaData deserializes JSON into that same mapper type, which implements
 * IReadOnlyDecimalFormFieldHistoryMetaData, so the result needs no extra conversion.
 */
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class ReadOnlyDecimalTypedFieldHistoryMetaDataConverter :
        BaseTypedFieldHistoryMetaDataConverter<IReadOnlyDecimalFormFieldHistoryMetaData>
    {
        /// <summary>
        /// The content type this converter handles, supplied as an override of the base class
        /// member.
        /// </summary>
        public override Business.Contract.Model.Form.Field.FormFieldTemplateContentType HandlingFieldContentType =>
            Business.Contract.Model.Form.Field.FormFieldTemplateContentType.ReadOnlyDecimal;

        protected override object ConvertToJsonMapper(
            IReadOnlyDecimalFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return ReadOnlyDecimalFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override IReadOnlyDecimalFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // The mapper is returned directly as the interface it implements.
            return JsonConvert.DeserializeObject<ReadOnlyDecimalFormFieldHistoryMetaDataJsonMapper>(json,
                jsonSerializerSettings);
        }

        private class ReadOnlyDecimalFormFieldHistoryMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper,
            IReadOnlyDecimalFormFieldHistoryMetaData
        {
            /// <summary>
            /// Only ComputationInfo and DataInputInfo are set, both properties of the computable
            /// base mapper.
            /// </summary>
            public static ReadOnlyDecimalFormFieldHistoryMetaDataJsonMapper From(
                IReadOnlyDecimalFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                return new ReadOnlyDecimalFormFieldHistoryMetaDataJsonMapper
                {
                    ComputationInfo = formFieldHistoryMetaData.ComputationInfo,
                    DataInputInfo = formFieldHistoryMetaData.DataInputInfo
                };
            }
        }
    }
}
