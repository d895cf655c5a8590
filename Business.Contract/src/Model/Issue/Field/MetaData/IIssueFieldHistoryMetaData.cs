using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Base of all field history metadata; derived types add data for each content type.
    /// </summary>
    public interface IIssueFieldHistoryMetaData
    {
        /// <summary>
        /// Gets information about the device and app used to create this historical value.
        /// </summary>
        IDataInputInfo DataInputInfo { get; }
    }
}
