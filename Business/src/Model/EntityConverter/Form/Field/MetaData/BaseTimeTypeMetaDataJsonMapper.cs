using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;
using System;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    /// <summary>
    /// Defines the <see cref="BaseTimeTypeMetaDataJsonMapper" />
    /// </summary>
    internal abstract class BaseTimeTypeMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper, IFormFieldHistoryMetaData, IComputableFormFieldHistoryMetaData
    {
        /// <summary>
        /// Gets or sets the Time
        /// </summary>
        [JsonProperty("time")]
        public string Time { get; private set; }

        /// <summary>
        /// The Init
        /// </summary>
        /// <param name="time">The time <see cref="DateTime?"/></param>
        /// <param name="dataInputInfo">The dataInputInfo <see cref="IDataInputInfo"/></param>
        /// <param name="computationInfo">The computationInfo <see cref="IComputationInfo"/></param>
        protected void Init(
            DateTime? time,
            IDataInputInfo dataInputInfo,
            IComputationInfo computationInfo)
        {
            // Keeps hours and minutes only, so a date part and seconds in the input are dropped,
            // and null input leaves Time null.
            Time = time.HasValue ? time.Value.ToString("HH:mm") : default(string);
            DataInputInfo = dataInputInfo;
            ComputationInfo = computationInfo;
        }

        /// <summary>
        /// The GetTime
        /// </summary>
        /// <returns>The <see cref="DateTime?"/></returns>
        protected DateTime? GetTime()
        {
            // Time-only text parses onto the current date, so the date part of the result depends
            // on when this runs. Unparseable or null text yields null.
            if (DateTime.TryParse(Time, out DateTime dateTimeValue))
            {
                return dateTimeValue;
            }

            return default(DateTime?);
        }
    }
}
