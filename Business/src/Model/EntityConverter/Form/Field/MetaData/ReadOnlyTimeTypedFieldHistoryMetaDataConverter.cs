/*
 * Converts read-only time field history metadata to and from JSON. The private mapper derives only
 * from BaseTimeTypeMetaDataJsonMapper and does not implement the time interface, so reading takes
 * two steps. The JSON is first deserialized into the mapper. ToAbstraction then copies
 * DataInputInfo, ComputationInfo and the value from GetTime into a nested plain class that does
 * implement IReadOnlyTimeFormFieldHistoryMetaData. Writing goes the other way through From, which
 * passes the three source values to the base Init.
 */
using System;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData {
  internal class ReadOnlyTimeTypedFieldHistoryMetaDataConverter :
    BaseTypedFieldHistoryMetaDataConverter<IReadOnlyTimeFormFieldHistoryMetaData> {
    public override FormFieldTemplateContentType HandlingFieldContentType =>
      FormFieldTemplateContentType.ReadOnlyTime;

    protected override object ConvertToJsonMapper(IReadOnlyTimeFormFieldHistoryMetaData formFieldHistoryMetaData) {
      return ReadOnlyTimeFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
    }

    protected override IReadOnlyTimeFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
      JsonSerializerSettings jsonSerializerSettings) {
      // If json is the text null, DeserializeObject returns null and the chained ToAbstraction
      // call throws, so this path expects a JSON object.
      return JsonConvert
        .DeserializeObject<ReadOnlyTimeFormFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings)
        .ToAbstraction();
    }

    private class ReadOnlyTimeFormFieldHistoryMetaDataJsonMapper : BaseTimeTypeMetaDataJsonMapper {
      public IReadOnlyTimeFormFieldHistoryMetaData ToAbstraction() {
        return new ReadOnlyTimeFormFieldHistoryMetaData {
          DataInputInfo = DataInputInfo,
          Time = GetTime(),
          ComputationInfo = ComputationInfo,
        };
      }

      public static ReadOnlyTimeFormFieldHistoryMetaDataJsonMapper
        From(IReadOnlyTimeFormFieldHistoryMetaData formFieldHistoryMetaData) {
        var obj = new ReadOnlyTimeFormFieldHistoryMetaDataJsonMapper();
        // The mapper is filled through Init rather than an object initializer, so the base class
        // decides how the time is held for serialization. ToAbstraction reads it back through
        // GetTime.
        obj.Init(formFieldHistoryMetaData.Time, formFieldHistoryMetaData.DataInputInfo,
          formFieldHistoryMetaData.ComputationInfo);
        return obj;
      }

      /// <summary>
      /// Simple settable holder, so callers receive the interface type rather than the JSON mapper
      /// itself.
      /// </summary>
      private class ReadOnlyTimeFormFieldHistoryMetaData : IReadOnlyTimeFormFieldHistoryMetaData {
        public IDataInputInfo DataInputInfo { get; set; }

        public DateTime? Time { get; set; }
        public IComputationInfo ComputationInfo { get; set; }
      }
    }
  }
}
