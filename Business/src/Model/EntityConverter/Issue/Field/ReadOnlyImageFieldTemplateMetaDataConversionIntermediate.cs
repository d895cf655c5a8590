/*
 * Groups a read-only image field template's preset id and weighting.
 */
namespace Business.Model.EntityConverter.Issue.Field
{
    class ReadOnlyImageFieldTemplateMetaDataConversionIntermediate
    {
        public string PresetId { get; set; }

        public float Weighting { get; set; }
    }
}
