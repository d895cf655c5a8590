/*
 * Gives a created-by-team field template its weighting, implementing the interface directly, not
 * through the base.
 */
using Business.Contract.Model.Issue.Field;

namespace Business.Model.EntityConverter.Issue.Field
{
    class CreatedByTeamFieldTemplateMetaData : ICreatedByTeamFieldTemplateMetaData
    {
        public float Weighting { get; set; }
    }
}
