using Business.Contract.Model.Common.Field.History.MetaData;
using Newtonsoft.Json;
using System;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    /// <summary>
    /// Defines the <see cref="BaseDateTypeMetaDataJsonMapper" />
    /// </summary>
    internal abstract class BaseDateTypeMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper
    {
        /// <summary>
        /// Gets or sets the Date
        /// </summary>
        [JsonProperty("date")]
        public string Date { get; set; }

        /// <summary>
        /// The Init
        /// </summary>
        /// <param name="date">The date <see cref="DateTime?"/></param>
        /// <param name="dataInputInfo">The dataInputInfo <see cref="IDataInputInfo"/></param>
        /// <param name="computationInfo">The computationInfo <see cref="IComputationInfo"/></param>
        protected void Init(
            DateTime? date,
            IDataInputInfo dataInputInfo,
            IComputationInfo computationInfo)
        {
            // Stores the date part only. Any time of day in the input is discarded, and null input
            // leaves Date null.
            Date = date.HasValue ? date.Value.ToString("yyyy-MM-dd") : default(string);
            DataInputInfo = dataInputInfo;
            ComputationInfo = computationInfo;
        }

        /// <summary>
        /// The GetDate
        /// </summary>
        /// <returns>The <see cref="DateTime?"/></returns>
        protected DateTime? GetDate()
        {
            // A null, empty or unparseable Date yields null rather than an exception. A parsed
            // value has midnight as its time and an unspecified Kind.
            if (DateTime.TryParse(Date, out DateTime dateTimeValue))
            {
                return dateTimeValue;
            }

            return default(DateTime?);
        }
    }
}
