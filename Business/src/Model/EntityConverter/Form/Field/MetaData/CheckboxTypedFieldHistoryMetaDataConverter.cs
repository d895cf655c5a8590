/*
 * Converts checkbox field history metadata to and from JSON for the Checkbox content type. Only
 * the data-input info is stored. ToJson builds the private mapper through From, and FromJson
 * deserializes straight into that mapper, which itself implements the checkbox metadata interface
 * and is returned as the result. Metadata of any other type reaches the base ToJson and is written
 * as an empty object.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class CheckboxTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<ICheckboxFormFieldHistoryMetaData>
    {
        public override FormFieldTemplateContentType HandlingFieldContentType => FormFieldTemplateContentType.Checkbox;

        protected override object ConvertToJsonMapper(ICheckboxFormFieldHistoryMetaData formFieldHistoryMetaData)
            => CheckboxFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);

        protected override ICheckboxFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
            => JsonConvert.DeserializeObject<CheckboxFormFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);


        private class CheckboxFormFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, ICheckboxFormFieldHistoryMetaData
        {
            /// <summary>
            /// Copies only DataInputInfo, which the base mapper's setter turns into its own struct.
            /// </summary>
            public static CheckboxFormFieldHistoryMetaDataJsonMapper From(ICheckboxFormFieldHistoryMetaData formFieldHistoryMetaData) => new CheckboxFormFieldHistoryMetaDataJsonMapper
            {
                DataInputInfo = formFieldHistoryMetaData.DataInputInfo,
            };
        }
    }
}
