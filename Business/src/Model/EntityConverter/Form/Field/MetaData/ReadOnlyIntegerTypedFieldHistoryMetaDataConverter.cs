/*
 * Converts read-only integer field history metadata to and from JSON by filling the two conversion
 * hooks of BaseTypedFieldHistoryMetaDataConverter. Writing goes through ConvertToJsonMapper, which
 * copies the interface values into a private mapper for serialization. Reading goes through
 * ConvertToFieldHistoryMetaData, which deserializes straight into that same mapper. The mapper
 * also implements IReadOnlyIntegerFormFieldHistoryMetaData, so the deserialized object is returned
 * as is, with no second conversion step.
 */
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData {
  internal class ReadOnlyIntegerTypedFieldHistoryMetaDataConverter :
    BaseTypedFieldHistoryMetaDataConverter<IReadOnlyIntegerFormFieldHistoryMetaData> {
    public override FormFieldTemplateContentType HandlingFieldContentType =>
      FormFieldTemplateContentType.ReadOnlyInteger;

    protected override object ConvertToJsonMapper(IReadOnlyIntegerFormFieldHistoryMetaData formFieldHistoryMetaData) {
      return ReadOnlyIntegerFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
    }

    protected override IReadOnlyIntegerFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
      JsonSerializerSettings jsonSerializerSettings) {
      return JsonConvert
        .DeserializeObject<ReadOnlyIntegerFormFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
    }

    /// <summary>
    /// The mapper declares no properties of its own. Its JSON shape comes from the computable base
    /// mapper, and From carries only ComputationInfo and DataInputInfo.
    /// </summary>
    private class ReadOnlyIntegerFormFieldHistoryMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper,
      IReadOnlyIntegerFormFieldHistoryMetaData {
      public static ReadOnlyIntegerFormFieldHistoryMetaDataJsonMapper
        From(IReadOnlyIntegerFormFieldHistoryMetaData formFieldHistoryMetaData) {
        return new ReadOnlyIntegerFormFieldHistoryMetaDataJsonMapper {
          ComputationInfo = formFieldHistoryMetaData.ComputationInfo,
          DataInputInfo = formFieldHistoryMetaData.DataInputInfo
        };
      }
    }
  }
}
