/*
 * Base for history JSON mappers that store only a calendar date as text, filled by Init and read
 * back by GetDate.
 */
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;
using Business.Contract.Model.Common.Field.History.MetaData;
using System;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal abstract class BaseDateTypeMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper
    {
        #region Properties
        [JsonProperty("date")]
        public string Date { get; set; }
        #endregion

        #region Functions
        protected void Init(DateTime? date, IDataInputInfo dataInputInfo, IComputationInfo computationInfo)
        {
            // The time of day is dropped, and a null input leaves Date null.
            this.Date = date.HasValue ? date.Value.ToString("yyyy-MM-dd") : null;
            this.DataInputInfo = dataInputInfo;
            this.ComputationInfo = computationInfo;
        }

        /// <summary>
        /// A null, empty or unparseable Date yields null instead of throwing.
        /// </summary>
        protected DateTime? GetDate() =>
            DateTime.TryParse(this.Date, out DateTime date) ? (DateTime?)date : null;
        #endregion
    }
}
