using System;

using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    /// <summary>
    /// A specialization of the <see cref="BaseComputatableFormFieldHistoryMetaData"/> for the <see cref="ITimeFormFieldHistoryMetaData"/>.
    /// </summary>
    internal class TimeFormFieldHistoryMetaData : BaseComputatableFormFieldHistoryMetaData, ITimeFormFieldHistoryMetaData
    {
        /// <summary>
        /// Gets or sets the <see cref="DateTime"/>.
        /// </summary>
        public DateTime? Time { get; set; }
    }
}
