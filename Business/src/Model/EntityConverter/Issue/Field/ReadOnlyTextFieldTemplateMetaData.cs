/*
 * Template metadata for read-only text fields, carrying the multi-line flag and a text preset. The
 * flag is also reachable through the multi-line provider interface.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Preset;
using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Model.EntityConverter.Issue.Field
{
    internal class ReadOnlyTextFieldTemplateMetaData :
        IssueFieldTemplateMetaData,
        IReadOnlyTextFieldTemplateMetaData,
        IMultiLineProviderFieldTemplateMetaData
    {
        #region Properties
        public bool MultiLine { get; set; }
        public ITextPreset Preset { get; set; }
        #endregion
    }
}
