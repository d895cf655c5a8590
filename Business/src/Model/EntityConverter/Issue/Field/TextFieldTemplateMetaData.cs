/*
 * Template metadata for editable text fields. Its only setting is the multi-line flag, which is
 * also exposed through the multi-line provider interface.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Model.EntityConverter.Issue.Field
{
    internal class TextFieldTemplateMetaData :
        IssueFieldTemplateMetaData,
        ITextFieldTemplateMetaData,
        IMultiLineProviderFieldTemplateMetaData
    {
        #region Properties
        public bool MultiLine { get; set; }
        #endregion
    }
}
