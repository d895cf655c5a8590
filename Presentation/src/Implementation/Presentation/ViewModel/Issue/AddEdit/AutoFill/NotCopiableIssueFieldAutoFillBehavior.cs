/*
 * Wraps a fixed reason string in a command that, when run, shows that reason as a warning snackbar
 * and does nothing if the reason is null or empty.
 */
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Extension;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit.AutoFill
{
    internal class NotCopiableIssueFieldAutoFillBehavior : BaseIssueFieldAutoFillBehavior, INotCopiableIssueFieldAutoFillBehavior
    {
        public NotCopiableIssueFieldAutoFillBehavior(IErrorTracker errorTracker, global::ApplicationService.Contract.Message.ISnackbarMessageService snackbarMessageService, ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory, string reason)
        {
            // Only the injected services are asserted; the reason is not checked here, because the
            // command tolerates a missing reason.
            errorTracker.AssertNotNull(nameof(errorTracker));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));

            _errorTracker = errorTracker;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;

            // The reason is captured by this closure rather than stored in a field, so it cannot
            // change after construction.
            ShowNotCopiableReasonCommand = ReactiveCommand.Create(() =>
            {
                // A null or empty reason means there is nothing to explain, so no snackbar is
                // shown.
                if (string.IsNullOrEmpty(reason))
                    return;

                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateWarningSnackbarMessage(reason));
            })
            .HandleException(_errorTracker);
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ShowNotCopiableReasonCommand { get; }

        private readonly IErrorTracker _errorTracker;
        private readonly global::ApplicationService.Contract.Message.ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
    }
}
