namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of a team list field.
    /// </summary>
    public interface ITeamListFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
    }
}
