namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Represents metadata for a single checkbox option used within an issue field template.
    /// </summary>
    public interface ICheckboxFieldTemplateOptionsElement
    {
        /// <summary>
        /// Gets the value of the checkbox option.
        /// </summary>
        string Value { get; }
    }
}
