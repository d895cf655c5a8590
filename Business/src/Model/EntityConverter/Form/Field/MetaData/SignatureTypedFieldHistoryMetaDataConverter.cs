/*
 * Converts signature field history metadata to and from JSON. The private mapper adds width and
 * height to the image metadata mapper and implements ISignatureFormFieldHistoryMetaData itself, so
 * deserialization returns it directly. Serialization goes through From, which copies
 * DataInputInfo, ImageType, Width and Height off the source into a new mapper.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData {
  internal class SignatureTypedFieldHistoryMetaDataConverter :
    BaseTypedFieldHistoryMetaDataConverter<ISignatureFormFieldHistoryMetaData> {
    public override FormFieldTemplateContentType HandlingFieldContentType =>
      FormFieldTemplateContentType.Signature;

    protected override object ConvertToJsonMapper(ISignatureFormFieldHistoryMetaData formFieldHistoryMetaData) {
      return SignatureFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
    }

    protected override ISignatureFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
      JsonSerializerSettings jsonSerializerSettings) {
      return JsonConvert
        .DeserializeObject<SignatureFormFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
    }

    private class SignatureFormFieldHistoryMetaDataJsonMapper : BaseImageFieldHistoryMetaDataJsonMapper,
      ISignatureFormFieldHistoryMetaData {
      /// <summary>
      /// Written under the lowercase key shown. When the JSON lacks this key, the value stays at
      /// the uint default of 0, and Height behaves the same way.
      /// </summary>
      [JsonProperty("width")] public uint Width { get; set; }

      [JsonProperty("height")] public uint Height { get; set; }

      public static SignatureFormFieldHistoryMetaDataJsonMapper
        From(ISignatureFormFieldHistoryMetaData formFieldHistoryMetaData) {
        // ImageType is a base image mapper member, set here alongside the signature-specific
        // dimensions.
        return new SignatureFormFieldHistoryMetaDataJsonMapper {
          DataInputInfo = formFieldHistoryMetaData.DataInputInfo,
          ImageType = formFieldHistoryMetaData.ImageType,
          Height = formFieldHistoryMetaData.Height,
          Width = formFieldHistoryMetaData.Width
        };
      }
    }
  }
}
