namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Base for every element shown on the issue header. FieldType tells which derived interface an
    /// instance implements.
    /// </summary>
    public interface IIssueDisplayFieldTemplate : IEntity
    {
        /// <summary>
        /// Gets a type that describes the data type of the display element
        /// </summary>
        IssueDisplayFieldType FieldType { get; }

        /// <summary>
        /// Gets an icon code
        /// </summary>
        string Icon { get; }

        /// <summary>
        /// Gets a value used to sort the display elements
        /// </summary>
        int Sort { get; }
    }
}
