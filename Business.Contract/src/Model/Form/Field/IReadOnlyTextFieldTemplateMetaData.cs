/*
 * Read-only text field metadata with a multi-line flag and a text preset.
 */
using Business.Contract.Model.Preset;

namespace Business.Contract.Model.Form.Field
{
    public interface IReadOnlyTextFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
        bool MultiLine { get; }
        ITextPreset Preset { get; }
    }
}
