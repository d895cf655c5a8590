using Business.Contract.Model.Common.Field.History.MetaData;
using Newtonsoft.Json;
using System;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    /// <summary>
    /// Defines the <see cref="BaseDateTimeTypeMetaDataJsonMapper" />
    /// </summary>
    internal abstract class BaseDateTimeTypeMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper
    {
        /// <summary>
        /// Gets or sets the Date
        /// </summary>
        [JsonProperty("date")]
        public string Date { get; set; }

        /// <summary>
        /// Gets or sets the Time
        /// </summary>
        [JsonProperty("time")]
        public string Time { get; set; }

        /// <summary>
        /// The Init
        /// </summary>
        /// <param name="dateTime">The dateTime <see cref="DateTime?"/></param>
        /// <param name="dataInputInfo">The dataInputInfo <see cref="IDataInputInfo"/></param>
        /// <param name="computationInfo">The computationInfo <see cref="IComputationInfo"/></param>
        protected void Init(
            DateTime? dateTime,
            IDataInputInfo dataInputInfo,
            IComputationInfo computationInfo)
        {
            // Only minutes are kept, so 14:07:59 is stored as date text plus "14:07", and seconds
            // are lost on a round trip. Date and Time are both null exactly when the input is
            // null.
            Date = dateTime.HasValue ? dateTime.Value.ToString("yyyy-MM-dd") : default(string);
            Time = dateTime.HasValue ? dateTime.Value.ToString("HH:mm") : default(string);
            DataInputInfo = dataInputInfo;
            ComputationInfo = computationInfo;
        }

        /// <summary>
        /// The GetDateTime
        /// </summary>
        /// <returns>The <see cref="DateTime?"/></returns>
        protected DateTime? GetDateTime()
        {
            // Rebuilds the value from the two stored strings using the current culture. Text that
            // fails to parse, such as two nulls giving " ", yields null instead of throwing.
            if (DateTime.TryParse(Date + " " + Time, out DateTime dateTimeValue))
            {
                return dateTimeValue;
            }

            return default(DateTime?);
        }
    }
}
