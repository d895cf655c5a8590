/*
 * Holds a created-date field template's format string and weighting, declared directly rather than
 * inherited from the base.
 */
using Business.Contract.Model.Issue.Field;

namespace Business.Model.EntityConverter.Issue.Field
{
    class CreatedDateFieldTemplateMetaData : ICreatedDateFieldTemplateMetaData
    {
        public string Format { get; set; }

        public float Weighting { get; set; }
    }
}
