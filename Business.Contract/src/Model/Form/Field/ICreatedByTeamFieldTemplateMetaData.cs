namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of the created-by-team field.
    /// </summary>
    public interface ICreatedByTeamFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
    }
}
