/*
 * Handles interactions on hyperlinks inside form field boxes. A secondary interaction is passed to
 * the form field interaction delegate as a primary interaction on the field. Any other interaction
 * opens the URL through the hyperlink service. Null or empty URLs are ignored and return false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Extension;
using Presentation.Contract.Service.Hyperlink;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.HyperlinkInteractionHandler
{
	internal class HyperlinkInteractionHandlerDelegate : IHyperlinkInteractionHandlerDelegate
	{
		private readonly IHyperlinkService _hyperlinkService;
		private readonly IFormFieldInteractionHandlerDelegate _formFieldInteractionHandlerDelegate;
		
		public HyperlinkInteractionHandlerDelegate(IHyperlinkService hyperlinkService, IFormFieldInteractionHandlerDelegate formFieldInteractionHandlerDelegate)
		{
			hyperlinkService.AssertNotNull(nameof(hyperlinkService));
			formFieldInteractionHandlerDelegate.AssertNotNull(nameof(formFieldInteractionHandlerDelegate));

			_hyperlinkService = hyperlinkService;
			_formFieldInteractionHandlerDelegate = formFieldInteractionHandlerDelegate;
		}
		
		public async Task<bool> HandleAsync(FormViewerFormFieldViewModel formField, FormViewerFieldBoxViewModel fieldBox, string url, HyperlinkInteractionType interactionType)
		{
			if (string.IsNullOrEmpty(url))
			{
				return false;
			}
			
			if (interactionType == HyperlinkInteractionType.Secondary)
			{
				// Only the tapped field is passed, with an empty dictionary of other fields. The
				// delegate's result is ignored, so a secondary interaction always reports true.
				await _formFieldInteractionHandlerDelegate.HandleAsync(formField, fieldBox, new Dictionary<string, FormViewerFormFieldViewModel>(), FormFieldInteractionType.Primary);
				return true;
			}

			return await _hyperlinkService.OpenLinkAsync(url);
		}
	}
}
