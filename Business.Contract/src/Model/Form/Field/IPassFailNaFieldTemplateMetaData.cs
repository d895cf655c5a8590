namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of a pass / fail / n.a. field.
    /// </summary>
    public interface IPassFailNaFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
    }
}
