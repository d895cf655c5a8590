/*
 * Converts date-only form field history metadata to and from JSON for fields whose template
 * content type is Date. The private mapper derives from the date mapper base rather than the
 * date-time one. Writing passes the contract's Date, input info and computation info to its Init,
 * and reading deserializes into the mapper and rebuilds a contract object with ToAbstraction. The
 * value therefore goes in and out only through that base's Init and GetDate.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class DateTypedFieldHistoryMetaDataConverter
        : BaseTypedFieldHistoryMetaDataConverter<IDateFormFieldHistoryMetaData>
    {
        public override FormFieldTemplateContentType HandlingFieldContentType =>
            FormFieldTemplateContentType.Date;

        protected override object ConvertToJsonMapper(
            IDateFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return DateFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override IDateFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            return JsonConvert.DeserializeObject<DateFormFieldHistoryMetaDataJsonMapper>(json,
                jsonSerializerSettings).ToAbstraction();
        }

        private class DateFormFieldHistoryMetaDataJsonMapper : BaseDateTypeMetaDataJsonMapper
        {
            public IDateFormFieldHistoryMetaData ToAbstraction()
            {
                // Date is taken from GetDate, the date-specific getter of the mapper base, not
                // from GetDateTime, so it is read back by the same base that stored it.
                return new DateFormFieldHistoryMetaData
                {
                    DataInputInfo = DataInputInfo,
                    Date = GetDate(),
                    ComputationInfo = ComputationInfo
                };
            }

            public static DateFormFieldHistoryMetaDataJsonMapper From(
                IDateFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                var mapper = new DateFormFieldHistoryMetaDataJsonMapper();
                // The first Init argument here is the contract's Date, a nullable DateTime, passed
                // in the same slot the DateTime converter uses for its DateTime value.
                mapper.Init(formFieldHistoryMetaData.Date, formFieldHistoryMetaData.DataInputInfo,
                    formFieldHistoryMetaData.ComputationInfo);

                return mapper;
            }

            /// <summary>
            /// Property bag returned by ToAbstraction. Its property is named Date, matching
            /// IDateFormFieldHistoryMetaData rather than the date-time interface.
            /// </summary>
            private class DateFormFieldHistoryMetaData : IDateFormFieldHistoryMetaData
            {
                public Business.Contract.Model.Common.Field.History.MetaData.IDataInputInfo DataInputInfo { get; set; }
                public System.DateTime? Date { get; set; }
                public Business.Contract.Model.Common.Field.History.MetaData.IComputationInfo ComputationInfo { get; set; }
            }
        }
    }
}
