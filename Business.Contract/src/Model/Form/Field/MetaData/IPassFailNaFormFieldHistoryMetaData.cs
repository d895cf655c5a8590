namespace Business.Contract.Model.Form.Field.MetaData
{
    /// <summary>
    /// Metadata of a pass / fail / n.a. value.
    /// </summary>
    public interface IPassFailNaFormFieldHistoryMetaData : IFormFieldHistoryMetaData
    {
    }
}
