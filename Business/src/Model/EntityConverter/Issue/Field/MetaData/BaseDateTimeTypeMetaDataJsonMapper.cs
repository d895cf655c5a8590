/*
 * Base for history JSON mappers that keep a date and a time as separate strings; derived mappers
 * call Init when building from a model and GetDateTime when reading back.
 */
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;
using Business.Contract.Model.Common.Field.History.MetaData;
using System;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal abstract class BaseDateTimeTypeMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper
    {
        #region Properties
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("time")]
        public string Time { get; set; }
        #endregion

        #region Functions
        protected void Init(DateTime? dateTime, IDataInputInfo dataInputInfo, IComputationInfo computationInfo)
        {
            this.Date = dateTime.HasValue ? dateTime.Value.ToString("yyyy-MM-dd") : null;
            // HH:mm drops seconds and smaller units, so a round trip keeps only hours and minutes.
            this.Time = dateTime.HasValue ? dateTime.Value.ToString("HH:mm") : null;
            this.DataInputInfo = dataInputInfo;
            this.ComputationInfo = computationInfo;
        }

        /// <summary>
        /// Date and time are joined with a space before parsing. With only the date present the
        /// text still parses and gives midnight; text that fails to parse gives null instead of
        /// throwing.
        /// </summary>
        protected DateTime? GetDateTime() =>
            DateTime.TryParse($"{this.Date} {this.Time}", out DateTime dateTime) ? (DateTime?)dateTime : null;
        #endregion
    }
}
