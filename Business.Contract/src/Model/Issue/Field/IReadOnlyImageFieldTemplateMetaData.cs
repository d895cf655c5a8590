/*
 * Metadata for read-only image issue fields, linking the field to an image preset.
 */
using Business.Contract.Model.Preset;

namespace Business.Contract.Model.Issue.Field
{
    public interface IReadOnlyImageFieldTemplateMetaData : IIssueFieldTemplateMetaData
    {
        IImagePreset Preset { get; }
    }
}
