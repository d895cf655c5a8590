namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// A field entry whose value is a text.
    /// </summary>
    public interface IStringFormFieldHistory : IValueFormFieldHistory<string>
    {
    }
}
