/*
 * Groups a list field template's values: multi-line flag, weighting, source type and string ids
 * for a parent field template and a preset.
 */
using Business.Contract.Model.Issue.Field;

namespace Business.Model.EntityConverter.Issue.Field
{
    class ListFieldTemplateMetaDataConversionIntermediate
    {
        public bool MultiLine { get; set; }

        public float Weighting { get; set; }

        public ListFieldTemplateSourceType SourceType { get; set; }
        /// <summary>
        /// Both ids are plain strings, and nothing here requires either to be set for a given
        /// source type.
        /// </summary>
        public string ParentIssueFieldTemplateId { get; set; }
        public string PresetId { get; set; }
    }
}
