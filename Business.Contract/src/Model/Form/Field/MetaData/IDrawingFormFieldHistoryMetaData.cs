namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of a drawing value.
    /// </summary>
    public interface IDrawingFormFieldHistoryMetaData : IFormFieldHistoryMetaData
    {
    }
}
