/*
 * Converts user list field history metadata to and from JSON. The private mapper extends the base
 * history mapper with a user id and implements IUserListFormFieldHistoryMetaData, so
 * deserialization hands it back unchanged. Serialization copies DataInputInfo and UserId into a
 * new instance via From.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData {
  internal class UserListTypedFieldHistoryMetaDataConverter :
    BaseTypedFieldHistoryMetaDataConverter<IUserListFormFieldHistoryMetaData> {
    public override FormFieldTemplateContentType HandlingFieldContentType =>
      FormFieldTemplateContentType.UserList;

    protected override object ConvertToJsonMapper(IUserListFormFieldHistoryMetaData formFieldHistoryMetaData) {
      return UserListFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
    }

    protected override IUserListFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
      JsonSerializerSettings jsonSerializerSettings) {
      return JsonConvert
        .DeserializeObject<UserListFormFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
    }

    /// <summary>
    /// The mapper builds on the non-computable base, so ComputationInfo is neither written nor read
    /// for this type.
    /// </summary>
    private class UserListFormFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper,
      IUserListFormFieldHistoryMetaData {
      /// <summary>
      /// Stored under the key userId. A missing key leaves the id null after reading.
      /// </summary>
      [JsonProperty("userId")] public string UserId { get; set; }

      public static UserListFormFieldHistoryMetaDataJsonMapper
        From(IUserListFormFieldHistoryMetaData formFieldHistoryMetaData) {
        return new UserListFormFieldHistoryMetaDataJsonMapper {
          DataInputInfo = formFieldHistoryMetaData.DataInputInfo, UserId = formFieldHistoryMetaData.UserId
        };
      }
    }
  }
}
