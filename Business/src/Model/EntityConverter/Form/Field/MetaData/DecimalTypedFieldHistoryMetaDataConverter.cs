/*
 * Converts decimal form field history metadata to and from JSON for fields whose template content
 * type is Decimal. The private mapper itself implements IDecimalFormFieldHistoryMetaData.
 * Deserialization therefore returns the mapper directly, with no separate ToAbstraction step as in
 * the date converters.
 */
using System;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class DecimalTypedFieldHistoryMetaDataConverter
        : BaseTypedFieldHistoryMetaDataConverter<IDecimalFormFieldHistoryMetaData>
    {
        public override FormFieldTemplateContentType HandlingFieldContentType =>
            FormFieldTemplateContentType.Decimal;
        protected override object ConvertToJsonMapper(
            IDecimalFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return DecimalFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override IDecimalFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // The deserialized mapper is handed back as the contract object, so the result is the
            // JSON mapper type itself.
            return JsonConvert.DeserializeObject<DecimalFormFieldHistoryMetaDataJsonMapper>(json,
                jsonSerializerSettings);
        }

        /// <summary>
        /// The computable mapper base supplies ComputationInfo alongside the data input info set in
        /// From.
        /// </summary>
        private class DecimalFormFieldHistoryMetaDataJsonMapper
            : BaseComputableFieldHistoryMetaDataJsonMapper, IDecimalFormFieldHistoryMetaData
        {
            public static DecimalFormFieldHistoryMetaDataJsonMapper From(
                IDecimalFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                // Only ComputationInfo and DataInputInfo are copied from the source object into
                // the new mapper.
                return new DecimalFormFieldHistoryMetaDataJsonMapper
                {
                    ComputationInfo = formFieldHistoryMetaData.ComputationInfo,
                    DataInputInfo = formFieldHistoryMetaData.DataInputInfo
                };
            }
        }
    }
}
