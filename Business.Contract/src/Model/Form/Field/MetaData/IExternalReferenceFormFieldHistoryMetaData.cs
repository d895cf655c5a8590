namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of an external reference value.
    /// </summary>
    public interface IExternalReferenceFormFieldHistoryMetaData : IFormFieldHistoryMetaData
    {
    }
}
