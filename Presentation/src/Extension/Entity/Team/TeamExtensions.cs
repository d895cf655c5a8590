/*
 * Formats a team for logs as its Id and Name in the shared key-value form, or "null" for a null
 * team.
 */
using System.Collections.Generic;
using Business.Contract.Model.Team;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Extension.Entity.Team
{
	public static class TeamExtensions
	{
		public static string ToLogString(this ITeam team)
		{
			if (team == null)
			{
				return "null";
			}

			return new Dictionary<string, string>
			{
				{ "Id", team.Id },
				{ "Name", team.Name }
			}.PropertyKeyValuePairsToLogString();
		}
	}
}
