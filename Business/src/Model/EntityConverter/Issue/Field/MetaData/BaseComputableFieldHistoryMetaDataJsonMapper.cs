/*
 * Adds computation status to field history JSON mappers. The two nullable values are omitted from
 * JSON when null. ComputationInfo exposes them by returning the mapper itself.
 */
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;
using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal abstract class BaseComputableFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, IComputableIssueFieldHistoryMetaData, IComputationInfo
    {
        #region Properties
        [JsonProperty("isComputed", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsComputed { get; set; }

        [JsonProperty("computationError", NullValueHandling = NullValueHandling.Ignore)]
        public string ComputationError { get; set; }

        [JsonIgnore]
        public IComputationInfo ComputationInfo
        {
            // Returns this object only when either value is present; for example, IsComputed null
            // with ComputationError empty gives null, so no computation is reported.
            get => this.IsComputed.HasValue || !string.IsNullOrEmpty(this.ComputationError) ? this : null;
            set
            {
                // Assigning null clears both values, so neither is written to JSON.
                this.IsComputed = value?.IsComputed;
                this.ComputationError = value?.ComputationError;
            }
        }
        #endregion
    }
}
