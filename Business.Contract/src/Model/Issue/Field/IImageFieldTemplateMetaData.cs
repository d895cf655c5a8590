namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Template metadata of an image field.
    /// </summary>
    public interface IImageFieldTemplateMetaData : IIssueFieldTemplateMetaData
    {
    }
}
