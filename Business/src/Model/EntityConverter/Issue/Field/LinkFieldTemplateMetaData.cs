/*
 * Template metadata for link fields: on top of the shared issue field template metadata it records
 * whether items and documents are present and which link format applies.
 */
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Issue.Field;

namespace Business.Model.EntityConverter.Issue.Field
{
    internal class LinkFieldTemplateMetaData :
        IssueFieldTemplateMetaData,
        ILinkFieldTemplateMetaData,
        ILinkFormatProviderFieldTemplateMetaData
    {
        #region Properties
        public bool HasItems { get; set; }

        public bool HasDocuments { get; set; }

        public LinkFormat LinkFormat { get; set; }
        #endregion
    }
}
