namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of a read-only text value.
    /// </summary>
    public interface IReadOnlyTextFormFieldHistoryMetaData : IComputableFormFieldHistoryMetaData
    {
    }
}
