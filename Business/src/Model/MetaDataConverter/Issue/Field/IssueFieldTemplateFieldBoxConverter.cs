/*
 * Deserializes field-box metadata for an issue field template from JSON and returns it already
 * resolved, since its resolve task only yields the deserialized object. Serializing back to JSON
 * is not supported and throws.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Issue.Field;
using Business.Model.EntityConverter;
using Newtonsoft.Json;

namespace Business.Model.MetaDataConverter.Issue.Field
{
    internal class IssueFieldTemplateFieldBoxConverter : IMetaDataConverter<IIssueFieldTemplate,
        IssueFieldTemplateFieldBox>
    {
        public IUnresolvedMetaData<IssueFieldTemplateFieldBox> FromJson(string json, IIssueFieldTemplate entity, IConversionContext conversionContext = null)
        {
            // The entity and context arguments are not used; the result depends on the JSON alone.
            var metaData = JsonConvert.DeserializeObject<IssueFieldTemplateFieldBox>(json);
            return new UnresolvedMetaData<IssueFieldTemplateFieldBox>()
            {
                MetaData = metaData,
                ResolvingTaskFactory = () => Task.FromResult(metaData)
            };
        }

        public string ToJson(IssueFieldTemplateFieldBox meta)
        {
            throw new NotSupportedException();
        }
    }
}
