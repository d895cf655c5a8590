/*
 * Formats a form field template for logs with its Id, Property, ContentType and Page in the shared
 * "[Key:Value,...]" form, or returns "null" for a null template. ContentType and Page appear in
 * their ToString form.
 */
using System.Collections.Generic;
using Business.Contract.Model.Form.Field;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Extension.Entity.Form
{
	public static class FormFieldTemplateExtensions
	{
		public static string ToLogString(this IFormFieldTemplate formFieldTemplate)
		{
			if (formFieldTemplate == null)
			{
				return "null";
			}

			return new Dictionary<string, string>
			{
				{ "Id", formFieldTemplate.Id },
				{ "Property", formFieldTemplate.Property },
				{ "ContentType", formFieldTemplate.ContentType.ToString() },
				{ "Page", formFieldTemplate.Page.ToString() }
			}.PropertyKeyValuePairsToLogString();
		}
	}
}
