namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Represents metadata for the issue field template.
    /// </summary>
    public interface IIssueFieldTemplateMetaData
    {
        /// <summary>
        /// Gets the weighting that increases the influence of the issue field based on the value of the issue field when calculating 
        /// the ratio of passed to failed or not applicable elements.
        /// </summary>
        float Weighting { get; }
    }
}
