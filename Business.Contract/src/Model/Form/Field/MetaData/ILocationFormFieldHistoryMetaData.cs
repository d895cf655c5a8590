namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of a location value.
    /// </summary>
    public interface ILocationFormFieldHistoryMetaData : IFormFieldHistoryMetaData
    {
    }
}
