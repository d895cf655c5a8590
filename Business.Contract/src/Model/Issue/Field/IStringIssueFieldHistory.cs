namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// A field entry whose value is a text.
    /// </summary>
    public interface IStringIssueFieldHistory : IValueIssueFieldHistory<string>
    {
    }
}
