/*
 * History metadata for a signature value: inherited image format plus width and height.
 */
namespace Business.Contract.Model.Issue.Field.MetaData
{
    public interface ISignatureIssueFieldHistoryMetaData : IIssueFieldHistoryMetaData, IImageBasedFieldHistoryMetaData
    {
        uint Width { get; }
        uint Height { get; }
    }
}
