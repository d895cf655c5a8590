/*
 * Template metadata for list fields, holding the multi-line flag, a reference to a parent issue
 * field template, the list preset and the source type, all as plain settable properties.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Preset;
using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Model.EntityConverter.Issue.Field
{
    internal class ListFieldTemplateMetaData :
        IssueFieldTemplateMetaData,
        IListFieldTemplateMetaData,
        IMultiLineProviderFieldTemplateMetaData
    {
        #region Properties
        public bool MultiLine { get; set; }
        public IIssueFieldTemplate ParentIssueFieldTemplate { get; set; }
        public IListPreset Preset { get; set; }
        public ListFieldTemplateSourceType SourceType { get; set; }
        #endregion
    }
}
