namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of a checkbox value.
    /// </summary>
    public interface ICheckboxFormFieldHistoryMetaData : IFormFieldHistoryMetaData
    {
    }
}
