namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of a read-only image value.
    /// </summary>
    public interface IReadOnlyImageFormFieldHistoryMetaData : IImageBasedFieldHistoryMetaData
    {
    }
}
