/*
 * Template metadata for time fields, holding a format string and a locale. Both are free text,
 * kept exactly as they are set.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Model.EntityConverter.Issue.Field
{
    internal class TimeFieldTemplateMetaData :
        IssueFieldTemplateMetaData,
        ITimeFieldTemplateMetaData
    {
        #region Properties
        public string Format { get; set; }
        public string Locale { get; set; }
        #endregion
    }
}
