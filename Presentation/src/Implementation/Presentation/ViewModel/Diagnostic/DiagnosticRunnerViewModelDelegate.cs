/*
 * Shows one snackbar summarizing the diagnostic scenarios once each of them has a result. If every
 * severity is None it shows a success message; otherwise it shows a warning.
 */
using System.Collections.Generic;
using System.Linq;

using Common.Extension;

using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Service.Diagnostic;
using ApplicationService.Contract.Message;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Diagnostic;

namespace Presentation.Implementation.Presentation.ViewModel.Diagnostic {
    public class DiagnosticRunnerViewModelDelegate : IDiagnosticRunnerViewModelDelegate {

        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;

        public DiagnosticRunnerViewModelDelegate(ISnackbarMessageService snackbarMessageService, ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory) {
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));

            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
        }

        public void OnDiagnosticRunnerResultChanged(IEnumerable<IDiagnosticScenarioResult> results) {
            // A null result and a result with a null Severity both become null here, and both
            // count as not finished yet. For example, [None, null] returns without showing
            // anything.
            var severities = results.Select(r => r?.Severity).ToList();
            if (severities.Any(s => (s == null))) {
                //Wait for all results
                return;
            }
            // With an empty results list there is no null and All is true, so the success snackbar
            // shows. [None, None] also gives success, while [None, any other severity] gives the
            // warning.
            SnackbarConfiguration snackbarMessageConfiguration = severities.All(x => x == Severity.None)
                ? _snackbarMessageConfigurationFactory.CreateSuccessSnackbarMessage(Strings.DiagnosticRunnerNoProblemDetectedMessage)
                : _snackbarMessageConfigurationFactory.CreateWarningSnackbarMessage(Strings.DiagnosticRunnerProblemsDetectedMessage);
            // Each call where every result is present shows one more snackbar.
            _snackbarMessageService.Show(snackbarMessageConfiguration);
        }
    }
}
