/*
 * Formats a form for logs using the shared key-value helper: Id, plus the profile's Id and Title
 * and the template's Code and Title. A null form gives "null", and a missing profile or template
 * leaves those values empty.
 */
using System.Collections.Generic;
using Business.Contract.Model.Form;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Extension.Entity.Form
{
	public static class FormExtensions
	{
		public static string ToLogString(this IForm form)
		{
			if (form == null)
			{
				return "null";
			}

			return new Dictionary<string, string>
			{
				{ "Id", form.Id },
				{ "FormProfileId", form.FormProfile?.Id },
				{ "FormProfileTitle", form.FormProfile?.Title },
				{ "FormTemplateCode", form.FormTemplate?.Code },
				{ "FormTemplateTitle", form.FormTemplate?.Title }
			}.PropertyKeyValuePairsToLogString();
		}
	}
}
