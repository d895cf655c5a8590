/*
 * Adds a format string and a locale string to the inherited weighting for date field templates.
 */
using Business.Contract.Model.Issue.Field;

namespace Business.Model.EntityConverter.Issue.Field
{
    class DateFieldTemplateMetaData : IssueFieldTemplateMetaData, IDateFieldTemplateMetaData
    {
        public string Format { get; set; }

        public string Locale { get; set; }
    }
}
