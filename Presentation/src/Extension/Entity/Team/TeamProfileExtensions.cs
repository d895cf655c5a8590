/*
 * Formats a team profile for logs as its Id and Title in the shared "[Key:Value,...]" form, or
 * "null" for a null profile.
 */
using System.Collections.Generic;
using Business.Contract.Model.Team;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Extension.Entity.Team
{
	public static class TeamProfileExtensions
	{
		public static string ToLogString(this ITeamProfile teamProfile)
		{
			if (teamProfile == null)
			{
				return "null";
			}

			return new Dictionary<string, string>
			{
				{ "Id", teamProfile.Id },
				{ "Title", teamProfile.Title }
			}.PropertyKeyValuePairsToLogString();
		}
	}
}
