/*
 * Converts read-only date-time form-field history metadata to and from JSON for the
 * ReadOnlyDateTime content type. Unlike the simpler converters, the private mapper does not
 * implement the contract interface. Writing goes through From, which fills the mapper by calling
 * the base Init. Reading deserializes the mapper and then calls ToAbstraction, which copies its
 * values into a separate plain holder class that does implement
 * IReadOnlyDateTimeFormFieldHistoryMetaData.
 */
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class ReadOnlyDateTimeTypedFieldHistoryMetaDataConverter :
        BaseTypedFieldHistoryMetaDataConverter<IReadOnlyDateTimeFormFieldHistoryMetaData>
    {
        public override Business.Contract.Model.Form.Field.FormFieldTemplateContentType HandlingFieldContentType =>
            Business.Contract.Model.Form.Field.FormFieldTemplateContentType.ReadOnlyDateTime;

        protected override object ConvertToJsonMapper(IReadOnlyDateTimeFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return ReadOnlyDateTimeFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override IReadOnlyDateTimeFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // A JSON null yields a null mapper, and the ToAbstraction call on it then throws a
            // NullReferenceException.
            return JsonConvert.DeserializeObject<ReadOnlyDateTimeFormFieldHistoryMetaDataJsonMapper>(json,
                    jsonSerializerSettings)
                .ToAbstraction();
        }

        private class ReadOnlyDateTimeFormFieldHistoryMetaDataJsonMapper : BaseDateTimeTypeMetaDataJsonMapper
        {
            /// <summary>
            /// DateTime is read back through the base GetDateTime, while the two info values come
            /// straight from the base properties.
            /// </summary>
            public IReadOnlyDateTimeFormFieldHistoryMetaData ToAbstraction()
            {
                return new ReadOnlyDateTimeFormFieldHistoryMetaData
                {
                    DataInputInfo = DataInputInfo,
                    DateTime = GetDateTime(),
                    ComputationInfo = ComputationInfo
                };
            }


            public static ReadOnlyDateTimeFormFieldHistoryMetaDataJsonMapper From(
                IReadOnlyDateTimeFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                var mapper = new ReadOnlyDateTimeFormFieldHistoryMetaDataJsonMapper();
                // Init receives the nullable date-time, then the input info, then the computation
                // info, the same three values ToAbstraction later reads back.
                mapper.Init(formFieldHistoryMetaData.DateTime, formFieldHistoryMetaData.DataInputInfo,
                    formFieldHistoryMetaData.ComputationInfo);
                return mapper;
            }

            /// <summary>
            /// Plain settable holder created only by ToAbstraction. It has no JSON attributes,
            /// because the mapper handles the JSON form.
            /// </summary>
            private class ReadOnlyDateTimeFormFieldHistoryMetaData : IReadOnlyDateTimeFormFieldHistoryMetaData
            {
                public Business.Contract.Model.Common.Field.History.MetaData.IDataInputInfo DataInputInfo { get; set; }

                public System.DateTime? DateTime { get; set; }

                public Business.Contract.Model.Common.Field.History.MetaData.IComputationInfo ComputationInfo
                {
                    get;
                    set;
                }
            }

        }
    }
}
