namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of a read-only integer value.
    /// </summary>
    public interface IReadOnlyIntegerFormFieldHistoryMetaData : IComputableFormFieldHistoryMetaData
    {
    }
}
