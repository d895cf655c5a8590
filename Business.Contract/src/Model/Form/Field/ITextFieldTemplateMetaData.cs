/*
 * Text field metadata that adds only a multi-line flag.
 */
namespace Business.Contract.Model.Form.Field
{
    public interface ITextFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
        bool MultiLine { get; }
    }
}
