namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Represents an <see cref="IIssueFieldTemplate"/> that is rendered on the dedicated issue header
    /// </summary>
    public interface IIssueFieldDisplayFieldTemplate : IIssueDisplayFieldTemplate
    {
        /// <summary>
        /// Gets the underlying <see cref="IIssueFieldTemplate"/>
        /// </summary>
        IIssueFieldTemplate FieldTemplate { get; }
    }
}
