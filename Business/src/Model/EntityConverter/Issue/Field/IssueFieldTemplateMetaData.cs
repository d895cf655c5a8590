/*
 * Base field template metadata holding the weighting, which the derived metadata classes inherit.
 */
using Business.Contract.Model.Issue.Field;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field
{
    class IssueFieldTemplateMetaData : IIssueFieldTemplateMetaData
    {
        public float Weighting { get; set; }
    }
}
