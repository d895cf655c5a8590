/*
 * Pairs a read-only collection of concrete checkbox option elements with a weighting, and exposes
 * no interface types.
 */
using System.Collections.ObjectModel;

namespace Business.Model.EntityConverter.Issue.Field
{
    class CheckboxFieldTemplateMetaDataConversionIntermediate
    {
        public ReadOnlyCollection<CheckboxFieldTemplateOptionsElement> Options { get; set; }

        public float Weighting { get; set; }
    }
}
