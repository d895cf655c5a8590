/*
 * Sends a test error through the crash reporting service to check that error tracking can be
 * called. RunAsync builds an error with a marker exception, one tag and no extra data, passes it
 * to TrackError and reports the outcome. The nested ErrorInfo and ErrorTag classes only carry that
 * data through the service's interfaces.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Crash.Contract;
using ApplicationService.Crash.Contract.Service;
using Common.Extension;
using Presentation.Contract.Icon;
using Presentation.Contract.Service.Diagnostic;
using Presentation.Icon;
using Presentation.Resources.i18n;

namespace Presentation.Implementation.Presentation.Service.Diagnostic.Scenario
{
    public class CrashReportingReportErrorDiagnosticScenario : IDiagnosticScenario
    {
        private readonly ICrashReportingService _crashReportingService;
        private const Severity _severity = Severity.Error;

        public CrashReportingReportErrorDiagnosticScenario(ICrashReportingService crashReportingService)
        {
            crashReportingService.AssertNotNull(nameof(crashReportingService));
            _crashReportingService = crashReportingService;
        }
        
        public string Title =>  Strings.DiagnosticCrashReportingReportErrorDiagnosticScenarioTitle;
        
        public IFontBasedIcon Icon => MaterialDesignIconsHelper.FromCode("mdi-file-document-alert-outline");
        
        public string Description => Strings.DiagnosticCrashReportingReportErrorDiagnosticScenarioDescription;

        /// <summary>
        /// Runs synchronously and wraps its result in a completed task. On the normal path nothing
        /// is added to either log list, so a TrackError call that returns gives Passed with
        /// severity None. Only an exception thrown by TrackError or by the setup gives Failed, with
        /// Error severity and the exception text as the single failure log.
        /// </summary>
        public Task<IDiagnosticScenarioResult> RunAsync()
        {
            try
            {
                var successLogs = new List<string>();
                var failureLogs = new List<string>();
                
                // The exception message is the class name followed by ": Test", and the single tag
                // reads DiagnosticScenario.
                var errorInfo = new ErrorInfo
                {
                    Exception = new Exception($"{nameof(CrashReportingReportErrorDiagnosticScenario)}: Test"),
                    Tags = new IErrorTag[] { new ErrorTag { String = "DiagnosticScenario" } },
                    Extra= new Dictionary<string, string> {  }
                };
                
                _crashReportingService.TrackError(errorInfo);

                return Task.FromResult((IDiagnosticScenarioResult) DiagnosticScenarioResult.From(successLogs, 
                                                                                                 failureLogs, 
                                                                                                 Severity.Error));
            }
            catch (Exception ex)
            {
                return Task.FromResult((IDiagnosticScenarioResult) DiagnosticScenarioResult.From(new List<string>(), 
                                                                                                 new List<string>{ex.ToString()}, 
                                                                                                 Severity.Error));
            }
        }
        
        /// <summary>
        /// A plain holder implementing IErrorInfo with settable properties, filled by the object
        /// initializer in RunAsync.
        /// </summary>
        private class ErrorInfo : IErrorInfo
        {
            public Exception               Exception { get; set; }
            public IErrorTag[]             Tags      { get; set; }
            public IDictionary<string, string> Extra { get; set; }
        }

        /// <summary>
        /// A minimal IErrorTag carrying a single string, used for the one tag attached above.
        /// </summary>
        private class ErrorTag : IErrorTag
        {
            public string String { get; set; }
        }
    }
}
