/*
 * Routes a form field interaction to the handler registered for the pair of the field's content
 * type and the interaction type. The lookup uses a dictionary built once from the injected handler
 * wrappers. Pairs without a handler are logged as errors and reported as not handled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
	internal class FormFieldInteractionHandlerDelegate : IFormFieldInteractionHandlerDelegate
	{
		private readonly ILogger _logger;
		private readonly Dictionary<FormFieldInteractionHandlerType, IFormFieldInteractionHandlerWrapper> _hanldersMapping;
		
		public FormFieldInteractionHandlerDelegate(ILogger logger, IEnumerable<IFormFieldInteractionHandlerWrapper> handlers)
		{
			logger.AssertNotNull(nameof(logger));
			handlers.AssertNotNull(nameof(handlers));
			
			_logger = logger;

			// ToDictionary throws if two wrappers share an AssignedType, so each content type and
			// interaction pair can be registered only once. The struct key compares both fields.
			_hanldersMapping = handlers.ToDictionary(h => h.AssignedType);
		}

		public async Task<bool> HandleAsync(FormViewerFormFieldViewModel formField, FormViewerFieldBoxViewModel fieldBox, IReadOnlyDictionary<string, FormViewerFormFieldViewModel> formFields, FormFieldInteractionType interactionType)
		{
			if (_hanldersMapping.TryGetValue(new FormFieldInteractionHandlerType(formField.ContentType, interactionType), out var handler))
			{
				return await handler.HandleAsync(formField, fieldBox, formFields);
			}
			
			_logger.Error($"The handler for {formField.ContentType} with action {interactionType} doesn't exist.");
			return false;
		}
	}
}
