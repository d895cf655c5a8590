using System.Collections.Generic;

namespace Presentation.Contract.Service.Diagnostic
{
    /// <summary>
    /// This interface represents diagnostic scenario result.
    /// </summary>
	public interface IDiagnosticScenarioResult
    {
        /// <summary>
        /// Gets the result of the scenario.
        /// </summary>
        ScenarioResult Result { get; }

        /// <summary>
        /// Gets the severity of the scenario. Note that <see cref="Severity"/> has to be assigned only if <see cref="Result"/> is <see cref="ScenarioResult.Failed"/>.
        /// </summary>
        Severity Severity { get; }

        /// <summary>
        /// Gets the list of success logs in case when the <see cref="Result"/> is <see cref="ScenarioResult.Passed"/>
        /// </summary>
        IReadOnlyList<string> SuccessLogs { get; }

        /// <summary>
        /// Gets the list of failure logs in case when the <see cref="Result"/> is <see cref="ScenarioResult.Failed"/>
        /// </summary>
        IReadOnlyList<string> FailureLogs { get; }
    }
}
