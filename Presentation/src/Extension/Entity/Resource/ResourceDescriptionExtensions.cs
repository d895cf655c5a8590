/*
 * Formats a resource description for logs with its resource type, format type and id, plus only
 * the Ids of its user and project. Those Ids print empty when the user or project is null, and a
 * null description yields "null".
 */
using System.Collections.Generic;
using Business.Contract.Service.Resource;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Extension.Entity.Resource
{
	public static class ResourceDescriptionExtensions
	{
		public static string ToLogString(this IResourceDescription resourceDescription)
		{
			if (resourceDescription == null)
			{
				return "null";
			}

			return new Dictionary<string, string>
			{
				{ "ResourceType", resourceDescription.ResourceType.ToString() },
				{ "ResourceFormatType", resourceDescription.ResourceFormatType.ToString() },
				{ "ResourceId", resourceDescription.ResourceId },
				{ "User", resourceDescription.User?.Id },
				{ "Project", resourceDescription.Project?.Id }
			}.PropertyKeyValuePairsToLogString();
		}
	}
}
