namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Issue metadata that can be shown on the issue header.
    /// </summary>
    public enum IssueDisplayAttribute
    {
        /// <summary>
        /// Default value for this kind of enum. Should not be used.
        /// </summary>
        Unknown,
        /// <summary>
        /// The drawing the issue belongs to.
        /// </summary>
        Drawing,
        /// <summary>
        /// The location of the issue.
        /// </summary>
        Location,
        /// <summary>
        /// Creation information of the issue.
        /// </summary>
        Creation
    }
}
