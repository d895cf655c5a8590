/*
 * Restores a form deep link by loading the form the link names and opening it in a form viewer as
 * a modal screen. The form id is checked and the form is fetched through IFormService. It is then
 * converted with ToFormContext and passed to the view model factory inside the presentation
 * callback.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.Service.DeepLink.Context;
using Presentation.Extension.Entity.Form;
using Presentation.ViewModel.FormViewer;
using ApplicationService.Contract.Navigation;

namespace Presentation.Implementation.Presentation.Service.DeepLink.ContextRestorer
{
    public class FormDeepLinkContextRestorer : BaseDeepLinkContextRestorer<IFormDeepLinkContext>
    {
        private readonly IFormService _formService;
        private readonly Func<IFormContext, FormViewerViewModel> _formViewerViewModelFactory;

        public FormDeepLinkContextRestorer(
            ILogger logger,
            INavigationService navigationService,
            IFormService formService,
            Func<IFormContext, FormViewerViewModel> formViewerViewModelFactory)
            : base(logger, navigationService)
        {
            formService.AssertNotNull(nameof(formService));
            formViewerViewModelFactory.AssertNotNull(nameof(formViewerViewModelFactory));

            _formService = formService;
            _formViewerViewModelFactory = formViewerViewModelFactory;
        }

        public override async Task RestoreContextAsync(IFormDeepLinkContext deepLinkContext)
        {
            // Null and empty ids are rejected before any lookup. The exception reaches
            // DeepLinkService, which reports it instead of showing the success message.
            if (string.IsNullOrEmpty(deepLinkContext.FormId))
            {
                throw new Exception("Form Id should be set");
            }
            IFormAggregate form = await _formService.GetFormFromIdAsync(deepLinkContext.FormId);
            // A missing form is also an error, and the message includes the id so the failing link
            // can be traced.
            if (form == null)
            {
                throw new Exception($"Form not found [Id: {deepLinkContext.FormId}]");
            }

            await NavigationService.PresentModalAsync(() =>
            {
                return _formViewerViewModelFactory(form.ToFormContext());
            }, true);
        }
    }
}
