/*
 * Converts time field history metadata to and from JSON with the same two-step read as the
 * read-only time converter. JSON is deserialized into a mapper built on
 * BaseTimeTypeMetaDataJsonMapper, which does not implement ITimeFormFieldHistoryMetaData.
 * ToAbstraction then copies DataInputInfo, ComputationInfo and GetTime into a nested plain class
 * that does implement it. Writing calls From, which fills a fresh mapper through the base Init.
 */
using System;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData {
  internal class TimeTypedFieldHistoryMetaDataConverter :
    BaseTypedFieldHistoryMetaDataConverter<ITimeFormFieldHistoryMetaData> {
    public override FormFieldTemplateContentType HandlingFieldContentType =>
      FormFieldTemplateContentType.Time;

    protected override object ConvertToJsonMapper(ITimeFormFieldHistoryMetaData formFieldHistoryMetaData) {
      return TimeFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
    }

    protected override ITimeFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
      JsonSerializerSettings jsonSerializerSettings) {
      // A JSON literal null makes DeserializeObject return null, and ToAbstraction then throws, so
      // callers must pass an object.
      return JsonConvert
        .DeserializeObject<TimeFormFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings)
        .ToAbstraction();
    }

    private class TimeFormFieldHistoryMetaDataJsonMapper : BaseTimeTypeMetaDataJsonMapper {
      public ITimeFormFieldHistoryMetaData ToAbstraction() {
        return new TimeFormFieldHistoryMetaData {
          DataInputInfo = DataInputInfo,
          Time = GetTime(),
          ComputationInfo = ComputationInfo,
        };
      }

      public static TimeFormFieldHistoryMetaDataJsonMapper From(ITimeFormFieldHistoryMetaData formFieldHistoryMetaData) {
        var obj = new TimeFormFieldHistoryMetaDataJsonMapper();
        // Init receives the time together with both info values in one call. The base class owns
        // how they are laid out in JSON.
        obj.Init(formFieldHistoryMetaData.Time, formFieldHistoryMetaData.DataInputInfo,
          formFieldHistoryMetaData.ComputationInfo);
        return obj;
      }

      /// <summary>
      /// Returned instead of the mapper so consumers hold a plain settable object of the interface
      /// type.
      /// </summary>
      private class TimeFormFieldHistoryMetaData : ITimeFormFieldHistoryMetaData {
        public IDataInputInfo DataInputInfo { get; set; }

        public DateTime? Time { get; set; }
        public IComputationInfo ComputationInfo { get; set; }
      }
    }
  }
}
