/*
 * Formats a location for logs as its Id and Title in the shared "[Key:Value,...]" form, or the
 * literal "null" when the location is null.
 */
using System.Collections.Generic;
using Business.Contract.Model.Location;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Extension.Entity.Location
{
	public static class LocationExtensions
	{
		public static string ToLogString(this ILocation location)
		{
			if (location == null)
			{
				return "null";
			}

			return new Dictionary<string, string>
			{
				{ "Id", location.Id },
				{ "Title", location.Title }
			}.PropertyKeyValuePairsToLogString();
		}
	}
}
