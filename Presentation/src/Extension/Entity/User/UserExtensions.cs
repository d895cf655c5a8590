/*
 * Formats a user for logs as its Id and DisplayName in the shared "[Key:Value,...]" form, or
 * "null" when no user is given.
 */
using System.Collections.Generic;
using Business.Contract.Model.User;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Extension.Entity.User
{
	public static class UserExtensions
	{
		public static string ToLogString(this IUser project)
		{
			if (project == null)
			{
				return "null";
			}

			return new Dictionary<string, string>
			{
				{ "Id", project.Id },
				{ "DisplayName", project.DisplayName }
			}.PropertyKeyValuePairsToLogString();
		}
	}
}
