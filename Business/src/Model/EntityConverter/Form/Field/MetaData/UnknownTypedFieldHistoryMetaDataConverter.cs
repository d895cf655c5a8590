/*
 * Handles history metadata for fields whose content type is Unknown, working on the general
 * IFormFieldHistoryMetaData interface. Only DataInputInfo is written to JSON and read back. Any
 * richer metadata on the passed object is dropped by From.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData {
  internal class UnknownTypedFieldHistoryMetaDataConverter :
    BaseTypedFieldHistoryMetaDataConverter<IFormFieldHistoryMetaData> {
    public override FormFieldTemplateContentType HandlingFieldContentType =>
      FormFieldTemplateContentType.Unknown;

    protected override object ConvertToJsonMapper(IFormFieldHistoryMetaData formFieldHistoryMetaData) {
      return UnknownFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
    }

    protected override IFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
      JsonSerializerSettings jsonSerializerSettings) {
      // JSON keys with no matching mapper member are ignored, unless the supplied settings make
      // missing members an error.
      return JsonConvert
        .DeserializeObject<UnknownFormFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
    }

    private class UnknownFormFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper,
      IFormFieldHistoryMetaData {
      public static UnknownFormFieldHistoryMetaDataJsonMapper From(IFormFieldHistoryMetaData formFieldHistoryMetaData) {
        return new UnknownFormFieldHistoryMetaDataJsonMapper {
          DataInputInfo = formFieldHistoryMetaData.DataInputInfo
        };
      }
    }
  }
}
