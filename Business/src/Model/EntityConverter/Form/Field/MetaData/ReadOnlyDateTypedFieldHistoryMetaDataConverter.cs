/*
 * Converts read-only date form-field history metadata to and from JSON for the ReadOnlyDate
 * content type. The private mapper builds on BaseDateTypeMetaDataJsonMapper and does not implement
 * the contract interface itself. From creates the mapper and fills it through the base Init before
 * it is written out. When reading, the deserialized mapper is turned into a separate plain
 * IReadOnlyDateFormFieldHistoryMetaData object by ToAbstraction.
 */
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class ReadOnlyDateTypedFieldHistoryMetaDataConverter :
        BaseTypedFieldHistoryMetaDataConverter<IReadOnlyDateFormFieldHistoryMetaData>
    {
        public override Business.Contract.Model.Form.Field.FormFieldTemplateContentType HandlingFieldContentType =>
            Business.Contract.Model.Form.Field.FormFieldTemplateContentType.ReadOnlyDate;

        protected override object ConvertToJsonMapper(
            IReadOnlyDateFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return ReadOnlyDateFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override IReadOnlyDateFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // ToAbstraction is needed because the mapper is not the interface type; a JSON null
            // gives a null mapper, and this call then throws a NullReferenceException.
            return JsonConvert.DeserializeObject<ReadOnlyDateFormFieldHistoryMetaDataJsonMapper>(json,
                    jsonSerializerSettings)
                .ToAbstraction();
        }

        private class ReadOnlyDateFormFieldHistoryMetaDataJsonMapper : BaseDateTypeMetaDataJsonMapper
        {
            /// <summary>
            /// Date is obtained through the base GetDate rather than from a stored property of this
            /// class; DataInputInfo and ComputationInfo are copied unchanged.
            /// </summary>
            public IReadOnlyDateFormFieldHistoryMetaData ToAbstraction()
            {
                return new ReadOnlyDateFormFieldHistoryMetaData
                {
                    DataInputInfo = DataInputInfo,
                    Date = GetDate(),
                    ComputationInfo = ComputationInfo
                };
            }


            public static ReadOnlyDateFormFieldHistoryMetaDataJsonMapper From(
                IReadOnlyDateFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                var mapper = new ReadOnlyDateFormFieldHistoryMetaDataJsonMapper();
                // The nullable Date goes in first, followed by the input and computation info,
                // through the base Init rather than an object initializer.
                mapper.Init(formFieldHistoryMetaData.Date, formFieldHistoryMetaData.DataInputInfo,
                    formFieldHistoryMetaData.ComputationInfo);
                return mapper;
            }

            /// <summary>
            /// Settable holder returned by ToAbstraction; it is only created there and carries no
            /// JSON mapping of its own.
            /// </summary>
            private class ReadOnlyDateFormFieldHistoryMetaData : IReadOnlyDateFormFieldHistoryMetaData
            {
                public Business.Contract.Model.Common.Field.History.MetaData.IDataInputInfo DataInputInfo { get; set; }

                public System.DateTime? Date { get; set; }

                public Business.Contract.Model.Common.Field.History.MetaData.IComputationInfo ComputationInfo
                {
                    get;
                    set;
                }
            }
        }
    }
}
