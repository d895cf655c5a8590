namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of a read-only decimal value.
    /// </summary>
    public interface IReadOnlyDecimalFormFieldHistoryMetaData : IComputableFormFieldHistoryMetaData
    {
    }
}
