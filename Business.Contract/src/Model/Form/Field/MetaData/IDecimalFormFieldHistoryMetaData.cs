namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of a decimal value.
    /// </summary>
    public interface IDecimalFormFieldHistoryMetaData : IComputableFormFieldHistoryMetaData
    {
    }
}
