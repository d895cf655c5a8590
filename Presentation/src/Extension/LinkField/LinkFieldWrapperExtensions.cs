/*
 * Converts a link-field wrapper into a LinkFieldInfo that names the field template, the parent
 * item, and whether that item is an issue or a form.
 */
using System;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Service.Document;
using Presentation.ViewModel.LinkField;

namespace Presentation.Extension.LinkField
{
	public static class LinkFieldWrapperExtensions
	{
		public static LinkFieldInfo ToLinkFieldInfo(this LinkFieldWrapper linkFieldWrapper)
		{
			// Parent and template must both match, so an issue parent with a form field template
			// falls through and throws.
			if (linkFieldWrapper.ParentEntity is IIssue parentIssue &&
				linkFieldWrapper.LinkFieldTemplate is ILinkFieldTemplate<IIssueFieldTemplate> linkFieldTemplate)
			{
				return new LinkFieldInfo()
				{
					FieldTemplateId = linkFieldTemplate.Template.Id,
					ItemId = parentIssue.Id,
					ItemType = ItemType.Issue
				};
			}

			if (linkFieldWrapper.ParentEntity is IForm parentForm &&
				linkFieldWrapper.LinkFieldTemplate is ILinkFieldTemplate<IFormFieldTemplate> linkFormFieldTemplate)
			{
				return new LinkFieldInfo()
				{
					FieldTemplateId = linkFormFieldTemplate.Template.Id,
					ItemId = parentForm.Id,
					ItemType = ItemType.Form
				};
			}

			// Reached for a null ParentEntity or for any unmatched pair.
			throw new Exception("Cannot link documents to this field. Could be due to an incompatible parent entity or a wrong template");
		}
	}
}
