/*
 * Handles an unauthorized HTTP response by asking the user to confirm re-authentication and,
 * unless they cancel, signing them out. An optional filter on the resource URI can skip the whole
 * reaction; without a filter, every URI is handled.
 */
using Common.Extension;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Handler.Http;
using Presentation.Contract.Service.SignOut;
using Presentation.Resources.i18n;
using System;
using System.Threading.Tasks;
using ApplicationService.Contract.Dialog;

namespace Presentation.Implementation.Presentation.Handler.Http
{
    // https://www.informit.com/articles/article.aspx?p=1947406
    internal class HttpUnauthorizedHandler : IHttpUnauthorizedHandler
    {
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        private readonly ISignOutService _signOutService;
        /// <summary>
        /// Returns true when the dialog should be shown for the resource URI; false skips both the
        /// dialog and the sign-out.
        /// </summary>
        private readonly Func<Uri, bool> _displayDialogFilter;

        public HttpUnauthorizedHandler(
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            ISignOutService signOutService,
            Func<Uri, bool>? displayDialogFilter = null)
        {
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            signOutService.AssertNotNull(nameof(signOutService));

            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
            _signOutService = signOutService;
            _displayDialogFilter = displayDialogFilter ?? ((uri) => true);
        }

        public async Task HandleAsync(Uri resourceUri)
        {
            if (!_displayDialogFilter(resourceUri))
            {
                return;
            }

            var dialogResult = await _dialogService.ShowAsync(_dialogConfigurationFactory.CreateConfirmationDialog(Strings.AuthenticationRequiredTitle, Strings.AuthenticationRequiredMessage, "ok", "cancel"));
            // Only a click on the button with Id "cancel" stops here; "ok" and a result with no
            // button clicked (null ButtonClicked) both go on to sign-out.
            if (dialogResult.ButtonClicked?.Id == "cancel")
            {
                return;
            }

            // Sign-out is awaited, so the caller sees when it completes or fails.
            await _signOutService.SignOutAsync();
        }
    }
}
