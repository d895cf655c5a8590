/*
 * Read-only image field metadata that references an image preset.
 */
using Business.Contract.Model.Preset;

namespace Business.Contract.Model.Form.Field
{
    public interface IReadOnlyImageFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
        IImagePreset Preset { get; }
    }
}
