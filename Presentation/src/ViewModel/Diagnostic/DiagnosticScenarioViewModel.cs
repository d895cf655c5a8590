/*
 * Presents a single diagnostic scenario, whose title, icon and description come straight from the
 * scenario object. RunCommand runs the scenario and turns its result into a
 * DiagnosticScenarioResultViewModel through the injected factory. RunInProgress and Result raise
 * change notifications, so both the view and the runner's severity watch react to them. Their
 * internal setters let the runner flag or clear every scenario during a batch run.
 */
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Contract.Service.Diagnostic;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive;

namespace Presentation.ViewModel.Diagnostic
{
    public class DiagnosticScenarioViewModel : BaseViewModel
    {
        private readonly IDiagnosticScenario _diagnosticScenario;

        private readonly Func<IDiagnosticScenarioResult, DiagnosticScenarioResultViewModel> _diagnosticScenarioResultViewModelFactory;

        private readonly ReactiveCommand<Unit, Unit> _runCommand;

        public DiagnosticScenarioViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IDiagnosticScenario diagnosticRunner,
            Func<IDiagnosticScenarioResult, DiagnosticScenarioResultViewModel> diagnosticScenarioResultViewModelFactory
            ) : base(
                logger,
                schedulerProvider,
                eventTracker,
                errorTracker)
        {
            diagnosticRunner.AssertNotNull(nameof(diagnosticRunner));
            diagnosticScenarioResultViewModelFactory.AssertNotNull(nameof(diagnosticScenarioResultViewModelFactory));

            _diagnosticScenario = diagnosticRunner;
            _diagnosticScenarioResultViewModelFactory = diagnosticScenarioResultViewModelFactory;

            _runCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    // Result is cleared before the flag is raised, so the view never shows a
                    // previous outcome next to a running indicator.
                    Result = null;
                    RunInProgress = true;
                    // The event name includes the scenario's runtime type name, so each scenario
                    // type is tracked as a separate event.
                    EventTracker.UserEvent($"Run diagnostic:{_diagnosticScenario.GetType().Name}");

                    try
                    {
                        // If RunAsync throws, the lines below are skipped, leaving Result null;
                        // RunInProgress is still cleared and errors go to HandleException.
                        IDiagnosticScenarioResult result = await _diagnosticScenario.RunAsync();

                        // Result is assigned only after the await succeeds, which triggers the
                        // runner's AutoRefresh on severity.
                        Result = _diagnosticScenarioResultViewModelFactory.Invoke(result);
                    }
                    finally
                    {
                        // This runs on both success and failure, so the flag never stays set after
                        // the command ends.
                        RunInProgress = false;
                    }
                })
                .HandleException(this);
        }

        public String Title => _diagnosticScenario.Title;

        public IFontBasedIcon? Icon => _diagnosticScenario.Icon;

        public String? Description => _diagnosticScenario.Description;

        public ReactiveCommand<Unit, Unit> RunCommand => _runCommand;

        [Reactive]
        public Boolean RunInProgress { get; internal set; }

        [Reactive]
        public DiagnosticScenarioResultViewModel? Result { get; internal set; }

        /// <summary>
        /// Exposed inside the assembly only, giving other diagnostic view models the underlying
        /// scenario without widening the public surface.
        /// </summary>
        internal IDiagnosticScenario DiagnosticScenario => _diagnosticScenario;
    }
}
