/*
 * Shared history metadata for image-based fields, giving the stored image's file format.
 */
using Common.Contract;

namespace Business.Contract.Model.Issue.Field.MetaData
{
    public interface IImageBasedFieldHistoryMetaData : IIssueFieldHistoryMetaData
    {
        FileFormatType ImageType { get; }
    }
}
