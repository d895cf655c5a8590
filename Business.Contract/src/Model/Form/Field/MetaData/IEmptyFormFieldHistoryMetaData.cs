namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of an entry that clears the value.
    /// </summary>
    public interface IEmptyFormFieldHistoryMetaData : IComputableFormFieldHistoryMetaData
    {
    }
}
