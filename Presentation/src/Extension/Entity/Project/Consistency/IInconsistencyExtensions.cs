/*
 * Builds multi-line log text for inconsistencies: a header, then for each group a count line
 * followed by one tab-indented line per item. Each item line comes from one of three overloads,
 * picked by the item's runtime type.
 */
using Business.Contract.Service.Project.Consistency;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;
using Presentation.Extension.Entity.User;

namespace Presentation.Extension.Entity.Project.Consistency
{
    public static class IInconsistencyExtensions
    {
        public static string ToLogString(this IEnumerable<IInconsistency> inconsistencies, IUser user = null, IProject project = null)
        {
            StringBuilder inconsistencyStringBuilder = new StringBuilder();
            // Both user and project must be non-null for them to appear in the header.
            if (user == null || project == null)
            {
                inconsistencyStringBuilder.AppendLine("Inconsistencies detected");
            }
            else
            {
                inconsistencyStringBuilder.AppendLine($"Inconsistencies detected for user {user.ToLogString()} and project {project.ToLogString()}");
            }

            // Grouping is by Group.Id, so a null Group throws here, and items whose Group objects
            // share an Id fall into one section.
            foreach (var group in inconsistencies.GroupBy(i => i.Group.Id))
            {
                // Groups are never empty, so FirstOrDefault is non-null. For example, three items
                // give "3 inconsistencies in [Group: Sync]".
                inconsistencyStringBuilder.AppendLine($"{group.Count()} inconsistencies in [Group: {group.FirstOrDefault().Group.Name}]");
                foreach (var inconsistency in group)
                {
                    // Cases are tried in order, so an item implementing both derived interfaces
                    // gets the resource line. Each pattern variable is statically typed, which
                    // binds the matching ToLogString overload.
                    switch (inconsistency)
                    {
                        case IMissingLocalResourceInconsistency missingLocalResourceInconsistency:
                            inconsistencyStringBuilder.AppendLine("\t" + missingLocalResourceInconsistency.ToLogString());
                            break;
                        case IInconsistencyWithMetaData inconsistencyWithMetaData:
                            inconsistencyStringBuilder.AppendLine("\t" + inconsistencyWithMetaData.ToLogString());
                            break;
                        default:
                            inconsistencyStringBuilder.AppendLine("\t" + inconsistency.ToLogString());
                            break;
                    }
                }
            }

            return inconsistencyStringBuilder.ToString();
        }

        public static string ToLogString(this IMissingLocalResourceInconsistency inconsistency)
        {
            // Metadata is serialized with JsonConvert, so a null Metadata prints as null inside
            // the brackets.
            return $"[Severity:{inconsistency.Severity}] [ResourceType:{inconsistency.ResourceType}] [ResourceId:{inconsistency.ResourceId}] [Meta: {JsonConvert.SerializeObject(inconsistency.Metadata)}]";
        }

        public static string ToLogString(this IInconsistencyWithMetaData inconsistency)
        {
            return $"[Severity:{inconsistency.Severity}] [Meta: {JsonConvert.SerializeObject(inconsistency.Metadata)}]";
        }

        public static string ToLogString(this IInconsistency inconsistency)
        {
            return $"[Severity:{inconsistency.Severity}]";
        }
    }
}
