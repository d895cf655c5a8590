/*
 * Converts date-time form field history metadata to and from JSON for fields whose template
 * content type is DateTime. ConvertToJsonMapper turns the contract object into a private mapper
 * for serializing. ConvertToFieldHistoryMetaData deserializes JSON into that mapper and returns a
 * fresh contract object through ToAbstraction. The value travels through the date-time mapper
 * base's Init and GetDateTime, and computation info is carried next to data input info in both
 * directions.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class DateTimeTypedFieldHistoryMetaDataConverter
        : BaseTypedFieldHistoryMetaDataConverter<IDateTimeFormFieldHistoryMetaData>
    {
        public override FormFieldTemplateContentType HandlingFieldContentType =>
            FormFieldTemplateContentType.DateTime;

        protected override object ConvertToJsonMapper(
            IDateTimeFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return DateTimeFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override IDateTimeFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            return JsonConvert.DeserializeObject<DateTimeFormFieldHistoryMetaDataJsonMapper>(json,
                jsonSerializerSettings).ToAbstraction();
        }

        private class DateTimeFormFieldHistoryMetaDataJsonMapper : BaseDateTimeTypeMetaDataJsonMapper
        {
            public IDateTimeFormFieldHistoryMetaData ToAbstraction()
            {
                // The value is read back with GetDateTime from the mapper base, and both info
                // objects are passed through by reference from the deserialized mapper.
                return new DateTimeFormFieldHistoryMetaData
                {
                    DataInputInfo = DataInputInfo,
                    DateTime = GetDateTime(),
                    ComputationInfo = ComputationInfo
                };
            }

            public static DateTimeFormFieldHistoryMetaDataJsonMapper From(
                IDateTimeFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                var mapper = new DateTimeFormFieldHistoryMetaDataJsonMapper();
                // Init takes its arguments by position: the value, then data input info, then
                // computation info. Swapping the last two would store each info in the other's
                // place.
                mapper.Init(formFieldHistoryMetaData.DateTime, formFieldHistoryMetaData.DataInputInfo,
                    formFieldHistoryMetaData.ComputationInfo);

                return mapper;
            }

            /// <summary>
            /// Property bag returned by ToAbstraction, which keeps callers apart from the JSON
            /// mapper type.
            /// </summary>
            private class DateTimeFormFieldHistoryMetaData : IDateTimeFormFieldHistoryMetaData
            {
                public Business.Contract.Model.Common.Field.History.MetaData.IDataInputInfo DataInputInfo { get; set; }
                public System.DateTime? DateTime { get; set; }
                public Business.Contract.Model.Common.Field.History.MetaData.IComputationInfo ComputationInfo { get; set; }
            }
        }
    }
}
