/*
 * Formats a project for logs as its Id, Code and DisplayName in the shared "[Key:Value,...]" form,
 * returning the literal "null" for a null project. The inconsistency report header uses it.
 */
using System.Collections.Generic;
using Business.Contract.Model.Project;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Extension.Entity.Project
{
    public static class ProjectExtensions
    {
        public static string ToLogString(this IProject project)
        {
            if (project == null)
            {
                return "null";
            }

            return new Dictionary<string, string>
            {
                { "Id", project.Id },
                { "Code", project.Code },
                { "DisplayName", project.DisplayName }
            }.PropertyKeyValuePairsToLogString();
        }
    }
}
