/*
 * Triggers a deliberate crash through the crash reporting service, scheduled so that RunAsync
 * first returns a result with its log. When the service is disabled nothing is scheduled, and the
 * result just says so.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Crash.Contract.Service;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Icon;
using Presentation.Contract.Service.Diagnostic;
using Presentation.Icon;
using Presentation.Resources.i18n;

namespace Presentation.Implementation.Presentation.Service.Diagnostic.Scenario
{
    public class CrashReportingTestCrashDiagnosticScenario : IDiagnosticScenario
    {
        private readonly ICrashReportingService _crashReportingService;
        /// <summary>
        /// Supplies the main thread scheduler that the test crash is posted to.
        /// </summary>
        private readonly ISchedulerProvider _schedulerProvider;

        public CrashReportingTestCrashDiagnosticScenario(ICrashReportingService crashReportingService, ISchedulerProvider schedulerProvider)
        {
            crashReportingService.AssertNotNull(nameof(crashReportingService));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            _crashReportingService = crashReportingService;
            _schedulerProvider = schedulerProvider;
        }
        
        public string Title => Strings.DiagnosticCrashReportingTestCrashReportDiagnosticScenarioTitle;
        
        public IFontBasedIcon Icon => MaterialDesignIconsHelper.FromCode("mdi-bomb");
        
        public string Description => Strings.DiagnosticCrashReportingTestCrashReportDiagnosticScenarioDescription;
        /// <summary>
        /// Either branch puts its single message in the failure list with Severity.None. From
        /// therefore returns Failed with severity None, so the run is never marked as passed but
        /// carries no error level. For example, with the service disabled, FailureLogs holds only
        /// "CrashReportingService is disabled".
        /// </summary>
        public Task<IDiagnosticScenarioResult> RunAsync()
        {
            string log;
            if (!_crashReportingService.IsEnabled)
            {
                log = "CrashReportingService is disabled";
            }
            else
            {
                log = "Waiting far the app to crash";
                //To test every kind of crash, we don't want to crash here but programmatically just after displaying logs. 
                //Otherwise, the Diagnostic Scenario will never end and the logs will never be available
                Observable.Return(true)
                          .ObserveOn(_schedulerProvider.MainThreadScheduler)
                          .Subscribe(_ => _crashReportingService.GenerateTestCrash());
            }
            
            return Task.FromResult((IDiagnosticScenarioResult) DiagnosticScenarioResult.From(new string[]{}, new []{log}, Severity.None));
        }
    }
}
