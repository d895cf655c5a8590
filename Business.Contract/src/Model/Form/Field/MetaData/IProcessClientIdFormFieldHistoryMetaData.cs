namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of the process client id value.
    /// </summary>
    public interface IProcessClientIdFormFieldHistoryMetaData : IFormFieldHistoryMetaData
    {
    }
}
