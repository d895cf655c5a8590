/*
 * Callback that receives the current diagnostic scenario results whenever they change.
 */
namespace Presentation.ViewModel.Diagnostic
{
    using System.Collections.Generic;

    using Presentation.Contract.Service.Diagnostic;

    public interface IDiagnosticRunnerViewModelDelegate
    {
        void OnDiagnosticRunnerResultChanged(IEnumerable<IDiagnosticScenarioResult> results);
    }
}
