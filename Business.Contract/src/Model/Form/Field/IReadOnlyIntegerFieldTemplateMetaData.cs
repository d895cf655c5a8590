namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of a read-only integer field, with its bounds.
    /// </summary>
    public interface IReadOnlyIntegerFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
        int? Max { get; }
        int? Min { get; }
    }
}
