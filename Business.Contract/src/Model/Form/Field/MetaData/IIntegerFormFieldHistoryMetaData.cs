namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of an integer value.
    /// </summary>
    public interface IIntegerFormFieldHistoryMetaData : IComputableFormFieldHistoryMetaData
    {
    }
}
