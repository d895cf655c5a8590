/*
 * Converts text field history metadata to and from JSON. The private mapper adds nothing to the
 * computable base mapper except the ITextFormFieldHistoryMetaData interface, so the object
 * Newtonsoft produces is returned directly. The outbound path copies ComputationInfo and
 * DataInputInfo through From.
 */
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData {
  internal class TextTypedFieldHistoryMetaDataConverter :
    BaseTypedFieldHistoryMetaDataConverter<ITextFormFieldHistoryMetaData> {
    public override FormFieldTemplateContentType HandlingFieldContentType =>
      FormFieldTemplateContentType.Text;

    protected override object ConvertToJsonMapper(ITextFormFieldHistoryMetaData formFieldHistoryMetaData) {
      return TextFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
    }

    protected override ITextFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
      JsonSerializerSettings jsonSerializerSettings) {
      return JsonConvert
        .DeserializeObject<TextFormFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
    }

    /// <summary>
    /// Only the two info values inherited from the base are serialized. This mapper holds no text
    /// content.
    /// </summary>
    private class TextFormFieldHistoryMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper,
      ITextFormFieldHistoryMetaData {
      public static TextFormFieldHistoryMetaDataJsonMapper From(ITextFormFieldHistoryMetaData formFieldHistoryMetaData) {
        return new TextFormFieldHistoryMetaDataJsonMapper {
          ComputationInfo = formFieldHistoryMetaData.ComputationInfo,
          DataInputInfo = formFieldHistoryMetaData.DataInputInfo
        };
      }
    }
  }
}
