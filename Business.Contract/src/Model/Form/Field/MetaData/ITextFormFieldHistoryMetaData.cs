namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of a text value.
    /// </summary>
    public interface ITextFormFieldHistoryMetaData : IComputableFormFieldHistoryMetaData
    {
    }
}
