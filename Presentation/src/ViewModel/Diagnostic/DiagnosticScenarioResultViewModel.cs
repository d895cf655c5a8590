/*
 * Wraps a single scenario result for display. Pass state and severity are read from the underlying
 * result on every access, and the failure log lines are joined into one string that the copy
 * command puts on the clipboard. The raw result stays reachable inside the assembly, so the runner
 * can forward it to its delegate.
 */
using ApplicationService.Contract.Clipboard;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service.Diagnostic;
using Presentation.Extension;
using ReactiveUI;
using System;
using System.Reactive;

namespace Presentation.ViewModel.Diagnostic
{
    public class DiagnosticScenarioResultViewModel : BaseViewModel
    {
        private readonly IDiagnosticScenarioResult _diagnosticScenarioResult;

        private readonly IClipboardService<String> _clipboardService;

        private readonly ReactiveCommand<Unit, Unit> _copyFailureLogCommand;

        public DiagnosticScenarioResultViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IDiagnosticScenarioResult diagnosticScenarioResult,
            IClipboardService<String> clipboardService
            ) : base(
                logger,
                schedulerProvider,
                eventTracker,
                errorTracker)
        {
            diagnosticScenarioResult.AssertNotNull(nameof(diagnosticScenarioResult));
            clipboardService.AssertNotNull(nameof(clipboardService));

            _diagnosticScenarioResult = diagnosticScenarioResult;
            _clipboardService = clipboardService;

            _copyFailureLogCommand = ReactiveCommand
                .CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Copy error log to clipboard");

                    // FailureLog is evaluated when the command runs, so the copied text reflects
                    // FailureLogs at that moment.
                    return _clipboardService.ToClipboardAsync(FailureLog);
                })
                .HandleException(this);
        }

        /// <summary>
        /// Only Passed counts as success; any other ScenarioResult value yields false.
        /// </summary>
        public Boolean IsSuccess => _diagnosticScenarioResult.Result == ScenarioResult.Passed;

        public Severity Severity => _diagnosticScenarioResult.Severity;

        /// <summary>
        /// The lines are joined with a newline; for example, logs ["a", "b"] give "a\nb", and an
        /// empty list gives an empty string.
        /// </summary>
        public String FailureLog => String.Join("\n", _diagnosticScenarioResult.FailureLogs);

        public ReactiveCommand<Unit, Unit> CopyFailureLogCommand => _copyFailureLogCommand;

        internal IDiagnosticScenarioResult DiagnosticScenarioResult => _diagnosticScenarioResult;
    }
}
