/*
 * Formats a form status for logs as its Id and Title in the shared "[Key:Value,...]" form,
 * returning the literal "null" when the status is null.
 */
using System.Collections.Generic;
using Business.Contract.Model.Form.FormStatus;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Extension.Entity.Form
{
	public static class FormStatusExtensions
	{
		public static string ToLogString(this IFormStatus formStatus)
		{
			if (formStatus == null)
			{
				return "null";
			}

			return new Dictionary<string, string>
			{
				{ "Id", formStatus.Id },
				{ "Title", formStatus.Title }
			}.PropertyKeyValuePairsToLogString();
		}
	}
}
