/*
 * Converts location form-field history metadata to and from JSON for the Location content type.
 * The private mapper declares no properties of its own, and From sets only DataInputInfo on it.
 * Deserialized JSON comes back as that mapper, which implements ILocationFormFieldHistoryMetaData
 * and is returned directly.
 */
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class LocationTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<ILocationFormFieldHistoryMetaData>
    {
        public override Business.Contract.Model.Form.Field.FormFieldTemplateContentType HandlingFieldContentType => Business.Contract.Model.Form.Field.FormFieldTemplateContentType.Location;

        protected override object ConvertToJsonMapper(ILocationFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return LocationFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override ILocationFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            return JsonConvert.DeserializeObject<LocationFormFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        private class LocationFormFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, ILocationFormFieldHistoryMetaData
        {
            /// <summary>
            /// Only DataInputInfo is copied; the mapper adds nothing beyond what its base mapper
            /// declares.
            /// </summary>
            public static LocationFormFieldHistoryMetaDataJsonMapper From(
                ILocationFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                return new LocationFormFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = formFieldHistoryMetaData.DataInputInfo,
                };
            }
        }
    }
}
