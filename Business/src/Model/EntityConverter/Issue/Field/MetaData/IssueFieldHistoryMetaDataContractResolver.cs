/*
 * Extends Newtonsoft's camel-case contract resolver so that the DataInputInfo property of issue
 * field history metadata is written only when it carries a meaningful input type. Every other
 * property comes from the base resolver unchanged, with camel-cased names.
 */
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json.Serialization;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class IssueFieldHistoryMetaDataContractResolver : CamelCasePropertyNamesContractResolver
    {
        protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
          
            // The name is compared case-insensitively because the camel-case base has already
            // renamed it, for example DataInputInfo to dataInputInfo. The declaring-type check
            // limits the rule to types implementing the metadata interface, which is what lets the
            // cast below succeed.
            if (typeof(IIssueFieldHistoryMetaData).IsAssignableFrom(property.DeclaringType)
                && property.PropertyName.ToLowerInvariant() == nameof(IIssueFieldHistoryMetaData.DataInputInfo).ToLowerInvariant())
            {
                // A null info or a MANUAL or UNKNOWN input is left out of the JSON, so on reading,
                // those kinds come back with DataInputInfo set to null.
                property.ShouldSerialize = instance =>
                {
                    var meta = (IIssueFieldHistoryMetaData) instance;

                    if (meta.DataInputInfo is null)
                    {
                        return false;
                    }
                    
                    // For example, an input type of Manual yields false, so no dataInputInfo key
                    // is written. Any type other than Manual or Unknown yields true.
                    return meta.DataInputInfo.DataInputType switch
                    {
                        DataInputType.Manual => false,
                        DataInputType.Unknown => false,
                        _ => true
                    };
                };
            }

            return property;
        }
    }
}
