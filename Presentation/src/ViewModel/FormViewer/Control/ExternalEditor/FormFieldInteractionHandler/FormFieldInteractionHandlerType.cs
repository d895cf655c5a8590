/*
 * Dictionary key that pairs a field content type with an interaction type. As a struct, two keys
 * are equal when both members match.
 */
using Business.Contract.Model.Form.Field;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
	internal struct FormFieldInteractionHandlerType
	{
		public FormFieldInteractionHandlerType(FormFieldTemplateContentType contentType, FormFieldInteractionType actionType)
		{
			ContentType = contentType;
			ActionType = actionType;
		}
		
		public FormFieldTemplateContentType ContentType { get; }
		
		public FormFieldInteractionType ActionType { get; }
	}
}
