/*
 * Converts team list field history metadata to and from JSON, using a private mapper that adds a
 * team id to the base history mapper. Serialization copies DataInputInfo and TeamId into a new
 * mapper via From. Deserialization builds that same mapper from the JSON and returns it as the
 * interface it implements.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData {
  internal class TeamListTypedFieldHistoryMetaDataConverter :
    BaseTypedFieldHistoryMetaDataConverter<ITeamListFormFieldHistoryMetaData> {
    public override FormFieldTemplateContentType HandlingFieldContentType =>
      FormFieldTemplateContentType.TeamList;

    protected override object ConvertToJsonMapper(ITeamListFormFieldHistoryMetaData formFieldHistoryMetaData) {
      return TeamListFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
    }

    protected override ITeamListFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
      JsonSerializerSettings jsonSerializerSettings) {
      return JsonConvert
        .DeserializeObject<TeamListFormFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
    }

    /// <summary>
    /// The mapper derives from the non-computable base, so no ComputationInfo is carried for this
    /// field type.
    /// </summary>
    private class TeamListFormFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper,
      ITeamListFormFieldHistoryMetaData {
      /// <summary>
      /// Stored under the key teamId. If the key is missing from the JSON, the id comes back null.
      /// </summary>
      [JsonProperty("teamId")] public string TeamId { get; set; }

      public static TeamListFormFieldHistoryMetaDataJsonMapper
        From(ITeamListFormFieldHistoryMetaData formFieldHistoryMetaData) {
        return new TeamListFormFieldHistoryMetaDataJsonMapper {
          DataInputInfo = formFieldHistoryMetaData.DataInputInfo, TeamId = formFieldHistoryMetaData.TeamId
        };
      }
    }
  }
}
