/*
 * Adds optional integer upper and lower bounds to the inherited weighting for integer field
 * templates.
 */
using Business.Contract.Model.Issue.Field;

namespace Business.Model.EntityConverter.Issue.Field
{
    class IntegerFieldTemplateMetaData : IssueFieldTemplateMetaData, IIntegerFieldTemplateMetaData
    {
        /// <summary>
        /// Nullable, so an unset bound differs from a bound of zero.
        /// </summary>
        public int? Max { get; set; }
        public int? Min { get; set; }
    }
}
