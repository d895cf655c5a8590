/*
 * Formats a process for logs with its Id, the profile's Id and Title, and the template's Code and
 * Title. A missing profile or template leaves those values empty, and a null process gives "null".
 */
using System.Collections.Generic;
using Business.Contract.Model.Process;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Extension.Entity.Process
{
	public static class ProcessExtensions
	{
		public static string ToLogString(this IProcess process)
		{
			if (process == null)
			{
				return "null";
			}

			return new Dictionary<string, string>
			{
				{ "Id", process.Id },
				{ "ProcessProfileId", process.ProcessProfile?.Id },
				{ "ProcessProfileTitle", process.ProcessProfile?.Title },
				{ "ProcessTemplateCode", process.ProcessTemplate?.Code },
				{ "ProcessTemplateTitle", process.ProcessTemplate?.Title }
			}.PropertyKeyValuePairsToLogString();
		}
	}
}
