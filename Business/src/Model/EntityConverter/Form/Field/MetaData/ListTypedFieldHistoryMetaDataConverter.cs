/*
 * Converts list form-field history metadata to and from JSON for the List content type. A private
 * mapper implements IListFormFieldHistoryMetaData and carries the preset id, the selected value
 * and the item list under fixed JSON names. From copies the contract data into the mapper for
 * writing. Deserialized JSON comes back as that mapper, returned directly as the interface.
 */
using System.Collections.Generic;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class ListTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<IListFormFieldHistoryMetaData>
    {
        public override Business.Contract.Model.Form.Field.FormFieldTemplateContentType HandlingFieldContentType => Business.Contract.Model.Form.Field.FormFieldTemplateContentType.List;

        protected override object ConvertToJsonMapper(IListFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return ListFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override IListFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            return JsonConvert.DeserializeObject<ListFormFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        private class ListFormFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, IListFormFieldHistoryMetaData
        {
            /// <summary>
            /// PresetId and Items have no initializer, unlike the lists in the link mapper, so each
            /// stays null when its key is missing from the JSON.
            /// </summary>
            [JsonProperty("presetId")]
            public string PresetId { get; set; }

            /// <summary>
            /// Value is typed object, so its JSON may be any value; NullValueHandling.Include
            /// writes a null Value as an explicit null even when the serializer settings would drop
            /// nulls.
            /// </summary>
            [JsonProperty("value", NullValueHandling = NullValueHandling.Include)]
            public object Value { get; set; }

            [JsonProperty("items")]
            public IReadOnlyList<string> Items { get; set; }

            /// <summary>
            /// Items is assigned by reference, so the mapper shares the source's list.
            /// </summary>
            public static ListFormFieldHistoryMetaDataJsonMapper From(IListFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                return new ListFormFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = formFieldHistoryMetaData.DataInputInfo,
                    Items = formFieldHistoryMetaData.Items,
                    PresetId = formFieldHistoryMetaData.PresetId,
                    Value = formFieldHistoryMetaData.Value,
                };
            }
        }
    }
}
