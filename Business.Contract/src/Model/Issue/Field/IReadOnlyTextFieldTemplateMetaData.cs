/*
 * Metadata for read-only text issue fields: links the field to a text preset and inherits
 * multi-line settings from the shared provider interface.
 */
using Business.Contract.Model.Preset;
using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Contract.Model.Issue.Field
{
    public interface IReadOnlyTextFieldTemplateMetaData : IIssueFieldTemplateMetaData, IMultiLineProviderFieldTemplateMetaData
    {
        ITextPreset Preset { get; }
    }
}
