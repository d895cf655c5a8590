namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of a read-only image value.
    /// </summary>
    public interface IReadOnlyImageIssueFieldHistoryMetaData : IImageBasedFieldHistoryMetaData
    {
    }
}
