/*
 * Converts read-only text field history metadata between its interface form and JSON. The private
 * mapper inherits its JSON members from the computable base mapper and also implements
 * IReadOnlyTextFormFieldHistoryMetaData. On the way out, From copies the two info values into a
 * new mapper. On the way in, the object Newtonsoft builds is already the interface type and is
 * returned directly.
 */
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData {
  internal class ReadOnlyTextTypedFieldHistoryMetaDataConverter :
    BaseTypedFieldHistoryMetaDataConverter<IReadOnlyTextFormFieldHistoryMetaData> {
    public override FormFieldTemplateContentType HandlingFieldContentType =>
      FormFieldTemplateContentType.ReadOnlyText;

    protected override object ConvertToJsonMapper(IReadOnlyTextFormFieldHistoryMetaData formFieldHistoryMetaData) {
      return ReadOnlyTextFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
    }

    protected override IReadOnlyTextFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
      JsonSerializerSettings jsonSerializerSettings) {
      return JsonConvert
        .DeserializeObject<ReadOnlyTextFormFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
    }

    /// <summary>
    /// No text value is held here. Only ComputationInfo and DataInputInfo round-trip through JSON.
    /// </summary>
    private class ReadOnlyTextFormFieldHistoryMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper,
      IReadOnlyTextFormFieldHistoryMetaData {
      public static ReadOnlyTextFormFieldHistoryMetaDataJsonMapper
        From(IReadOnlyTextFormFieldHistoryMetaData formFieldHistoryMetaData) {
        return new ReadOnlyTextFormFieldHistoryMetaDataJsonMapper {
          ComputationInfo = formFieldHistoryMetaData.ComputationInfo,
          DataInputInfo = formFieldHistoryMetaData.DataInputInfo
        };
      }
    }
  }
}
