/*
 * Groups the values a link field template carries: whether items and documents apply, a format, a
 * weighting and a placeholder flag.
 */
namespace Business.Model.EntityConverter.Issue.Field
{
    class LinkFieldTemplateMetaDataConversionIntermediate
    {
        public bool HasItems { get; set; }
        public bool HasDocuments { get; set; }

        public string Format { get; set; }

        public float Weighting { get; set; }

        public bool Placeholder { get; set; }
    }
}
