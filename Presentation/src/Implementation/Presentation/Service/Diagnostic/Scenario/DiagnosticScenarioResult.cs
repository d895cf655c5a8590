/*
 * Holds the result of one diagnostic run, built only through From, which derives the pass or fail
 * outcome from the two log lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Presentation.Contract.Service.Diagnostic;

namespace Presentation.Implementation.Presentation.Service.Diagnostic.Scenario
{
    public class DiagnosticScenarioResult : IDiagnosticScenarioResult
    {
        public ScenarioResult Result { get; private set; }
        
        public Severity Severity { get; private set; }
        
        public IReadOnlyList<string> SuccessLogs { get; private set; }
        
        public IReadOnlyList<string> FailureLogs { get; private set; }

        /// <summary>
        /// Private, so From is the only way to build a result, and Result always matches the logs.
        /// </summary>
        private DiagnosticScenarioResult()
        {
        }
        
        /// <summary>
        /// The given severity is kept only for a failed result, and a passed result always gets
        /// Severity.None. For example, one failure log with Severity.Error gives Failed and Error,
        /// while no failure logs with Severity.Error give Passed and None. The lists are stored as
        /// the references passed in.
        /// </summary>
        public static DiagnosticScenarioResult From(IReadOnlyList<string> successLogs, 
                                                    IReadOnlyList<string> failureLogs, 
                                                    Severity severity = Severity.Critical)
        {
            ScenarioResult result;

            // Count is never negative, so any empty failure list means Passed, and Unknown is never
            // reached. Two empty lists also count as Passed.
            if (successLogs.Count() >= 0 && failureLogs.Count() == 0)
            {
                result = ScenarioResult.Passed;
            }
            else if (failureLogs.Count() > 0)
            {
                result = ScenarioResult.Failed;
            }
            else
            {
                result = ScenarioResult.Unknown;
            }

            return new DiagnosticScenarioResult
                   {
                       Result = result,
                       Severity = result == ScenarioResult.Passed ? Severity.None : severity,
                       SuccessLogs = successLogs,
                       FailureLogs = failureLogs
                   };
        }
    }
}
