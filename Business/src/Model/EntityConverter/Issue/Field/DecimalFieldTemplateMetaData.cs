/*
 * Adds optional numeric bounds and a decimal-place count to the inherited weighting for decimal
 * field templates.
 */
using Business.Contract.Model.Issue.Field;

namespace Business.Model.EntityConverter.Issue.Field
{
    class DecimalFieldTemplateMetaData : IssueFieldTemplateMetaData, IDecimalFieldTemplateMetaData
    {
        /// <summary>
        /// Nullable, so an absent bound stays distinct from an explicit zero.
        /// </summary>
        public decimal? Max { get; set; }
        public decimal? Min { get; set; }

        public int? DecimalPlaces { get; set; }
    }
}
