/*
 * Base for history JSON mappers that store only a time of day as HH:mm text; derived mappers fill
 * it through Init and read it back with GetTime.
 */
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;
using Business.Contract.Model.Common.Field.History.MetaData;
using System;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal abstract class BaseTimeTypeMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper, IIssueFieldHistoryMetaData
    {
        #region Properties
        [JsonProperty("time")]
        public string Time { get; private set; }
        #endregion

        #region Functions
        protected void Init(DateTime? time, IDataInputInfo dataInputInfo, IComputationInfo computationInfo)
        {
            this.Time = time.HasValue ? time.Value.ToString("HH:mm") : null;
            this.DataInputInfo = dataInputInfo;
            this.ComputationInfo = computationInfo;
        }

        /// <summary>
        /// A bare time parses onto the current date; null or unparseable text yields null.
        /// </summary>
        protected DateTime? GetTime() =>
            DateTime.TryParse(this.Time, out DateTime time) ? (DateTime?)time : null;
        #endregion
    }
}
