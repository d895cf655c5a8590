namespace Business.Contract.Model.Common.Field.Template
{
    /// <summary>
    /// A field template of any item kind; the field helpers work on it whatever the kind.
    /// </summary>
    public interface IFieldTemplate
    {
    }
}
