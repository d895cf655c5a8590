/*
 * Read-only image field metadata keeps only the image's file format type on top of DataInputInfo.
 */
using Business.Contract.Model.Issue.Field.MetaData;
using Common.Contract;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class ReadOnlyImageIssueFieldHistoryMetaData : BaseIssueFieldHistoryMetaData,
        IReadOnlyImageIssueFieldHistoryMetaData
    {
        public FileFormatType ImageType { get; set; }
    }
}
