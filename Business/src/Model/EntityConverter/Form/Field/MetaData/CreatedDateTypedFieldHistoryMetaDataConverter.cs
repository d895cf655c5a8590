/*
 * Converts created-date form field history metadata to and from JSON for fields whose template
 * content type is CreatedDate. On write, ConvertToJsonMapper builds a private mapper from the
 * contract object. On read, the JSON is deserialized into that same mapper with the caller's
 * settings, and ToAbstraction turns it back into a contract object. The mapper derives from the
 * shared date-time mapper base, so the date value goes in through its Init and comes back out
 * through GetDateTime.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class CreatedDateTypedFieldHistoryMetaDataConverter
        : BaseTypedFieldHistoryMetaDataConverter<ICreatedDateFormFieldHistoryMetaData>
    {
        public override FormFieldTemplateContentType HandlingFieldContentType =>
            FormFieldTemplateContentType.CreatedDate;

        protected override object ConvertToJsonMapper(
            ICreatedDateFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return CreatedDateFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override ICreatedDateFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            return JsonConvert.DeserializeObject<CreatedDateFormFieldHistoryMetaDataJsonMapper>(json,
                jsonSerializerSettings).ToAbstraction();
        }

        private class CreatedDateFormFieldHistoryMetaDataJsonMapper : BaseDateTimeTypeMetaDataJsonMapper
        {
            /// <summary>
            /// Returns a new property-bag object rather than the mapper itself, so callers get a
            /// contract object with no JSON attributes or mapper behaviour attached.
            /// </summary>
            public ICreatedDateFormFieldHistoryMetaData ToAbstraction()
            {
                return new CreatedDateFormFieldHistoryMetaData
                {
                    DataInputInfo = DataInputInfo,
                    DateTime = GetDateTime(),
                };
            }

            public static CreatedDateFormFieldHistoryMetaDataJsonMapper From(
                ICreatedDateFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                var mapper = new CreatedDateFormFieldHistoryMetaDataJsonMapper();
                // The third Init argument is null, so no computation info is passed for this
                // content type, unlike the DateTime converter, which passes the source's
                // ComputationInfo in that slot.
                mapper.Init(formFieldHistoryMetaData.DateTime, formFieldHistoryMetaData.DataInputInfo, null);

                return mapper;
            }

            /// <summary>
            /// Property bag produced by ToAbstraction. It holds only the input info and the value
            /// from GetDateTime, and has no computation info member.
            /// </summary>
            private class CreatedDateFormFieldHistoryMetaData : ICreatedDateFormFieldHistoryMetaData
            {
                public Business.Contract.Model.Common.Field.History.MetaData.IDataInputInfo DataInputInfo { get; set; }
                public System.DateTime? DateTime { get; set; }
            }
        }
    }
}
