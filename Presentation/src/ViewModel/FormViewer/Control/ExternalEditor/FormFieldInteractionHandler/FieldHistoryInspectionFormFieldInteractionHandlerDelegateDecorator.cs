/*
 * Wraps another interaction delegate and adds one fallback. When the inner delegate did not handle
 * a secondary interaction on a form field, and the field history inspection feature flag is on, it
 * asks the field history service to show the field's latest history entry. The inner result is
 * passed through unchanged, so callers see false even when the history view was shown.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Form.Field;
using Common.Extension;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Item.Field.History;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
	internal class FieldHistoryInspectionFormFieldInteractionHandlerDelegateDecorator : IFormFieldInteractionHandlerDelegate
	{
		private readonly IFormFieldInteractionHandlerDelegate _innerDelegate;
		private readonly IFeatureFlagProvider _featureFlagProvider;
		private readonly IFieldHistoryService _fieldHistoryService;
		
		public FieldHistoryInspectionFormFieldInteractionHandlerDelegateDecorator(
			IFormFieldInteractionHandlerDelegate innerDelegate,
			IFeatureFlagProvider featureFlagProvider,
			IFieldHistoryService fieldHistoryService)
		{
			innerDelegate.AssertNotNull(nameof(innerDelegate));
			featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
			fieldHistoryService.AssertNotNull(nameof(fieldHistoryService));

			_innerDelegate = innerDelegate;
			_featureFlagProvider = featureFlagProvider;
			_fieldHistoryService = fieldHistoryService;
		}
		
		public async Task<bool> HandleAsync(FormViewerFormFieldViewModel formField, FormViewerFieldBoxViewModel fieldBox, IReadOnlyDictionary<string, FormViewerFormFieldViewModel> formFields, FormFieldInteractionType interactionType)
		{
			// The inner delegate always runs first, so history is shown only as a fallback and
			// never in place of a registered handler.
			var handled = await _innerDelegate.HandleAsync(formField, fieldBox, formFields, interactionType);
			
			if (!handled && interactionType == FormFieldInteractionType.Secondary && _featureFlagProvider.FieldHistoryInspectionEnabled)
			{
				_fieldHistoryService.ShowFieldHistoryInfoAsync(formField.IsolationContainer.LatestFormFieldHistory);
			}

			return handled;
		}
	}
}
