/*
 * Tags an interaction handler with the content type and interaction type it serves, so the
 * delegate can key handlers by that pair. HandleAsync is forwarded unchanged to the wrapped
 * handler. The same handler instance can serve several pairs by being placed in several wrappers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using EntitySynchronizer.Contract.Entity;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using Presentation.ViewModel.FormViewer.Control.FieldPickerSetter;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
	internal class FormFieldInteractionHandlerWrapper : IFormFieldInteractionHandlerWrapper
	{
		private readonly IFormFieldInteractionHandler _handler;
		
		public FormFieldInteractionHandlerWrapper(FormFieldTemplateContentType contentType, FormFieldInteractionType interactionType,
			IFormFieldInteractionHandler handler)
		{
			_handler = handler;

			AssignedType = new FormFieldInteractionHandlerType(contentType, interactionType);
		}
		
		/// <summary>
		/// Set once in the constructor, and read by the delegate as its dictionary key.
		/// </summary>
		public FormFieldInteractionHandlerType AssignedType { get; private set; }
		
		public Task<bool> HandleAsync(FormViewerFormFieldViewModel formField, FormViewerFieldBoxViewModel fieldBox, IReadOnlyDictionary<string, FormViewerFormFieldViewModel> formFields)
		{
			return _handler.HandleAsync(formField, fieldBox, formFields);
		}
	}
}
