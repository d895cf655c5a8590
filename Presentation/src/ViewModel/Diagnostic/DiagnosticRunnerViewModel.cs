/*
 * Builds the diagnostics screen from the scenarios the diagnostic service returns, wrapping each
 * one in a DiagnosticScenarioViewModel through the injected factory and exposing them as a
 * bindable collection filled on the main thread. RunAllCommand flags every scenario as running and
 * then executes their own RunCommands one after another. While the view model is active, it
 * watches each scenario's result and passes the full list of raw results to the delegate whenever
 * that list or a result changes. BackCommand pops the navigation stack.
 */
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service.Diagnostic;
using Presentation.Extension;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace Presentation.ViewModel.Diagnostic
{
    public class DiagnosticRunnerViewModel : ActivableBaseViewModel
    {
        private readonly IDiagnosticRunnerViewModelDelegate _diagnosticRunnerViewModelDelegate;

        private readonly INavigationService _navigationService;
        private readonly IDiagnosticService _diagnosticService;

        private readonly Func<IDiagnosticScenario, DiagnosticScenarioViewModel> _diagnosticScenarioViewModelFactory;

        /// <summary>
        /// The collection is built on first read of Scenarios, so the service call and
        /// subscriptions in InitScenarios start only when something first asks for the list.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<DiagnosticScenarioViewModel>> _lazyScenarios;

        private readonly ReactiveCommand<Unit, Unit> _runAllCommand;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;

        public DiagnosticRunnerViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IDiagnosticRunnerViewModelDelegate diagnosticRunnerViewModelDelegate,
            INavigationService navigationService,
            IDiagnosticService diagnosticService,
            Func<IDiagnosticScenario, DiagnosticScenarioViewModel> diagnosticScenarioViewModelFactory
            ) : base(
                logger,
                schedulerProvider,
                eventTracker,
                errorTracker
                )
        {
            diagnosticRunnerViewModelDelegate.AssertNotNull(nameof(diagnosticRunnerViewModelDelegate));
            navigationService.AssertNotNull(nameof(navigationService));
            diagnosticService.AssertNotNull(nameof(diagnosticService));
            diagnosticScenarioViewModelFactory.AssertNotNull(nameof(diagnosticScenarioViewModelFactory));

            _diagnosticRunnerViewModelDelegate = diagnosticRunnerViewModelDelegate;

            _navigationService = navigationService;
            _diagnosticService = diagnosticService;

            _diagnosticScenarioViewModelFactory = diagnosticScenarioViewModelFactory;

            _lazyScenarios = this.CreateLazyReadOnlyObservableCollection(InitScenarios);

            // Records the user event, then returns the pop task so the command completes when
            // navigation does; failures are routed through HandleException.
            _backCommand = ReactiveCommand
                .CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Back");

                    return _navigationService.PopNavigationStackAsync(false);
                })
                .HandleException(this);

            _runAllCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Run all diagnostics");

                    // The collection is copied to a list so that all three loops below work on the
                    // same fixed set of scenarios, even if the bound collection changes while a
                    // run is awaited.
                    IEnumerable<DiagnosticScenarioViewModel> scenarios = Scenarios.ToList();

                    // All scenarios are flagged up front and their old results cleared, so every
                    // scenario still waiting its turn already shows as running rather than showing
                    // a stale outcome.
                    foreach (DiagnosticScenarioViewModel scenario in scenarios)
                    {
                        scenario.RunInProgress = true;
                        scenario.Result = null;
                    }

                    try
                    {
                        // The runs are strictly sequential: each RunCommand is awaited for its
                        // first value before the next starts. If an await throws, the later
                        // scenarios are not run and the finally block below still executes.
                        foreach (DiagnosticScenarioViewModel scenario in scenarios)
                        {
                            await scenario.RunCommand.Execute().FirstAsync();
                        }
                    }
                    finally
                    {
                        // Each run already clears its own flag; this pass resets all of them again
                        // once the whole batch is done or a scenario has thrown.
                        foreach (DiagnosticScenarioViewModel scenario in scenarios)
                        {
                            scenario.RunInProgress = false;
                        }
                    }
                })
                .HandleException(this);
        }

        /// <summary>
        /// The first access triggers InitScenarios through the lazy wrapper.
        /// </summary>
        public ReadOnlyObservableCollection<DiagnosticScenarioViewModel> Scenarios => _lazyScenarios.Value;

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        public ReactiveCommand<Unit, Unit> RunAllCommand => _runAllCommand;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // AutoRefresh re-emits the whole collection when a scenario's Result.Severity property
            // chain reports a change, in addition to add or remove changes, so the delegate sees
            // each new or cleared result.
            Scenarios
                .ToObservableChangeSet()
                .AutoRefresh(x => x.Result.Severity)
                .ToCollection()
                .Subscribe(
                    scenarios =>
                    {
                        // Null entries are kept for scenarios without a result, so the list lines
                        // up with Scenarios by index; for example, three scenarios with only the
                        // second finished give [null, r2, null].
                        var resultArray =
                            scenarios
                                .Select(x => x.Result?.DiagnosticScenarioResult)
                                .ToList();

                        _diagnosticRunnerViewModelDelegate.OnDiagnosticRunnerResultChanged(resultArray);
                    })
                .DisposeWith(disposables);
        }

        /// <summary>
        /// The service's task is adapted into a SourceList, so the returned collection starts empty
        /// and is filled when the task completes. Both subscriptions are tied to Disposables and
        /// end with the view model.
        /// </summary>
        private ReadOnlyObservableCollection<DiagnosticScenarioViewModel> InitScenarios()
        {
            _diagnosticService
                .GetScenariosAsync()
                .ToObservable()
                .BindToSourceList(
                    out SourceList<IDiagnosticScenario> observableScenarios)
                .Subscribe()
                .DisposeWith(Disposables);

            // Transform runs the factory once per scenario, and DisposeMany disposes each created
            // view model when it is removed or when the pipeline is disposed.
            observableScenarios
                .Connect()
                .Transform(_diagnosticScenarioViewModelFactory)
                .DisposeMany()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out ReadOnlyObservableCollection<DiagnosticScenarioViewModel> observableScenarioViewModels)
                .Subscribe()
                .DisposeWith(Disposables);

            return observableScenarioViewModels;
        }
    }
}
