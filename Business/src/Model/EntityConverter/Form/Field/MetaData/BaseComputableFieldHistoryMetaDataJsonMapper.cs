using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    /// <summary>
    /// Defines the <see cref="BaseComputableFieldHistoryMetaDataJsonMapper" />
    /// </summary>
    internal abstract class BaseComputableFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, IComputableFormFieldHistoryMetaData, IComputationInfo
    {
        /// <summary>
        /// Gets or sets a value indicating whether IsComputed
        /// </summary>
        [JsonProperty("isComputed", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsComputed { get; set; }

        /// <summary>
        /// Gets or sets the ComputationError
        /// </summary>
        [JsonProperty("computationError", NullValueHandling = NullValueHandling.Ignore)]
        public string ComputationError { get; set; }

        /// <summary>
        /// Gets or sets the ComputationInfo
        /// </summary>
        [JsonIgnore]
        public IComputationInfo ComputationInfo
        {
            // Reports itself as the computation info whenever either computation field is present.
            // With neither set it returns null, so callers cannot tell "not computed" apart from
            // "no computation data".
            get => IsComputed.HasValue || !string.IsNullOrEmpty(ComputationError)
                    ? this
                    : default(IComputationInfo);
            // Assigning null clears both fields. Because both ignore nulls, they are then left out
            // of the JSON entirely.
            set
            {
                IsComputed = value?.IsComputed;
                ComputationError = value?.ComputationError;
            }
        }
    }
}
