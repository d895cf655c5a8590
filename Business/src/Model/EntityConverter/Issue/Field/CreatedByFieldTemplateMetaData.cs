/*
 * Gives a created-by field template its weighting, implementing the interface without the base
 * class.
 */
using Business.Contract.Model.Issue.Field;

namespace Business.Model.EntityConverter.Issue.Field
{
    class CreatedByFieldTemplateMetaData : ICreatedByFieldTemplateMetaData
    {
        public float Weighting { get; set; }
    }
}
