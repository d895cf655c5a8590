/*
 * Formats a process profile for logs as its Id and Title in the shared "[Key:Value,...]" form, or
 * "null" when the profile is null.
 */
using System.Collections.Generic;
using Business.Contract.Model.Process;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Extension.Entity.Process
{
	public static class ProcessProfileExtensions
	{
		public static string ToLogString(this IProcessProfile processProfile)
		{
			if (processProfile == null)
			{
				return "null";
			}

			return new Dictionary<string, string>
			{
				{ "Id", processProfile.Id },
				{ "Title", processProfile.Title }
			}.PropertyKeyValuePairsToLogString();
		}
	}
}
