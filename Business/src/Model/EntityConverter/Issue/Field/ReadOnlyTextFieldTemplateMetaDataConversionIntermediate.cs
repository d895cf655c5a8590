/*
 * Groups a read-only text field template's multi-line flag, preset id and weighting.
 */
namespace Business.Model.EntityConverter.Issue.Field
{
    class ReadOnlyTextFieldTemplateMetaDataConversionIntermediate
    {
        public bool MultiLine { get; set; }
        public string PresetId { get; set; }

        public float Weighting { get; set; }
    }
}
