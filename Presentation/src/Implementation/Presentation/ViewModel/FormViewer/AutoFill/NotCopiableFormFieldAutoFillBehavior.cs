/*
 * Gives a form field that cannot be copied during auto-fill a command that shows the reason as a
 * warning snackbar. The reason string is fixed at construction and captured by the command. The
 * constructor checks that its three service arguments are not null, but it does not check the
 * reason.
 */
using ApplicationService.Contract.Message;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Extension;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using ReactiveUI;
using System;

namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.AutoFill
{
    internal class NotCopiableFormFieldAutoFillBehavior : BaseFormFieldAutoFillBehavior, INotCopiableFormFieldAutoFillBehavior
    {
        private readonly IErrorTracker _errorTracker;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;

        public NotCopiableFormFieldAutoFillBehavior(
            IErrorTracker errorTracker,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            string reason)
        {
            errorTracker.AssertNotNull(nameof(errorTracker));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));

            this._errorTracker = errorTracker;
            this._snackbarMessageService = snackbarMessageService;
            this._snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;

            // The command is created once per behavior and wrapped with HandleException, which is
            // given the error tracker.
            ShowNotCopiableReasonCommand = ReactiveCommand.Create(() =>
            {
                // A null or empty reason makes each execution a no-op, so no empty snackbar
                // appears.
                if (String.IsNullOrEmpty(reason))
                    return;

                // The factory builds a warning configuration from the reason text, and the
                // snackbar service displays it on each run.
                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateWarningSnackbarMessage(
                    reason,
                    null));
            }).HandleException(errorTracker);
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ShowNotCopiableReasonCommand { get; }
    }
}
