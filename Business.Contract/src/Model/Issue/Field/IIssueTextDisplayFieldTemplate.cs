namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// A header element that shows fixed text instead of a field value.
    /// </summary>
    public interface IIssueTextDisplayFieldTemplate : IIssueDisplayFieldTemplate
    {
        /// <summary>
        /// Gets a value that represents the text that is rendered on the dedicated issue header
        /// </summary>
        string Text { get; }
    }
}
