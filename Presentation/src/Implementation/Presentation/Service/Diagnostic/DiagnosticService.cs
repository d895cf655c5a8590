/*
 * Builds the list of diagnostic scenarios to offer, one per feature flag that is on when the list
 * is requested. The constructor stores a feature flag provider and six factory delegates.
 * GetScenariosAsync reads each flag in turn and calls the matching factory only when that flag is
 * set. So it creates fresh scenario instances on every call and never constructs a scenario whose
 * flag is off. The order of the checks fixes the order of the returned list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Extension;
using Presentation.Contract.Service.Diagnostic;
using Presentation.Contract.Provider;
using Presentation.Implementation.Presentation.Service.Diagnostic.Scenario;

namespace Presentation.Implementation.Presentation.Service.Diagnostic
{
    public class DiagnosticService : IDiagnosticService
    {
        private readonly IFeatureFlagProvider _featureFlagProvider;
        
        /// <summary>
        /// Each scenario is held as a delegate rather than an instance, so it is built only when
        /// its flag is on, and a new one is built on every call to GetScenariosAsync.
        /// </summary>
        private readonly Func<ComputationEngineDiagnosticScenario> _computationEngineDiagnosticScenarioFactory;
        private readonly Func<CrashReportingReportErrorDiagnosticScenario> _crashReportingReportErrorDiagnosticScenarioFactory;
        private readonly Func<CrashReportingTestCrashDiagnosticScenario> _crashReportingTestCrashDiagnosticScenarioFactory;
        private readonly Func<ProjectConsistencyDiagnosticScenario> _projectConsistencyDiagnosticScenarioFactory;
        private readonly Func<ProjectCorruptionDiagnosticScenario> _projectCorruptionDiagnosticScenarioFactory;
        private readonly Func<ServerReachableDiagnosticScenario> _serverReachableDiagnosticScenarioFactory;

        public DiagnosticService(
            IFeatureFlagProvider featureFlagProvider,
            Func<ComputationEngineDiagnosticScenario> computationEngineDiagnosticScenarioFactory,
            Func<CrashReportingReportErrorDiagnosticScenario> crashReportingReportErrorDiagnosticScenarioFactory,
            Func<CrashReportingTestCrashDiagnosticScenario> crashReportingTestCrashDiagnosticScenarioFactory,
            Func<ProjectConsistencyDiagnosticScenario> projectConsistencyDiagnosticScenarioFactory,
            Func<ProjectCorruptionDiagnosticScenario> projectCorruptionDiagnosticScenarioFactory,
            Func<ServerReachableDiagnosticScenario> serverReachableDiagnosticScenarioFactory)
        {
            // Every constructor argument goes through AssertNotNull before any field is assigned.
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            computationEngineDiagnosticScenarioFactory.AssertNotNull(nameof(computationEngineDiagnosticScenarioFactory));
            crashReportingReportErrorDiagnosticScenarioFactory.AssertNotNull(nameof(crashReportingReportErrorDiagnosticScenarioFactory));
            crashReportingTestCrashDiagnosticScenarioFactory.AssertNotNull(nameof(crashReportingTestCrashDiagnosticScenarioFactory));
            projectConsistencyDiagnosticScenarioFactory.AssertNotNull(nameof(projectConsistencyDiagnosticScenarioFactory));
            projectCorruptionDiagnosticScenarioFactory.AssertNotNull(nameof(projectCorruptionDiagnosticScenarioFactory));
            serverReachableDiagnosticScenarioFactory.AssertNotNull(nameof(serverReachableDiagnosticScenarioFactory));

            _featureFlagProvider = featureFlagProvider;
            _computationEngineDiagnosticScenarioFactory = computationEngineDiagnosticScenarioFactory;
            _crashReportingReportErrorDiagnosticScenarioFactory = crashReportingReportErrorDiagnosticScenarioFactory;
            _crashReportingTestCrashDiagnosticScenarioFactory = crashReportingTestCrashDiagnosticScenarioFactory;
            _projectConsistencyDiagnosticScenarioFactory = projectConsistencyDiagnosticScenarioFactory;
            _projectCorruptionDiagnosticScenarioFactory = projectCorruptionDiagnosticScenarioFactory;
            _serverReachableDiagnosticScenarioFactory = serverReachableDiagnosticScenarioFactory;
        }

        /// <summary>
        /// Returns an already completed task, since nothing here awaits. With every flag off the
        /// result is an empty list, not null. Flags are read again on each call, so a flag that
        /// changes between calls changes the next result.
        /// </summary>
        public Task<IEnumerable<IDiagnosticScenario>> GetScenariosAsync()
        {
            var result = new List<IDiagnosticScenario>();

            // The order of these checks is the order the caller receives: server reachable,
            // project consistency, project corruption, computation engine, report error, test
            // crash. For example, with only the consistency and test crash flags set, the list
            // holds two entries in that order.
            if (_featureFlagProvider.DiagnosticReachableServerScenarioEnabled)
            {
                result.Add(_serverReachableDiagnosticScenarioFactory());
            }
            
            if (_featureFlagProvider.DiagnosticProjectConsistencyScenarioEnabled)
            {
                result.Add(_projectConsistencyDiagnosticScenarioFactory());
            }
            
            if (_featureFlagProvider.DiagnosticProjectCorruptionScenarioEnabled)
            {
                result.Add(_projectCorruptionDiagnosticScenarioFactory());
            }

            if (_featureFlagProvider.DiagnosticComputationEngineScenarioEnabled)
            {
                result.Add(_computationEngineDiagnosticScenarioFactory());
            }

            if (_featureFlagProvider.DiagnosticCrashReportingReportErrorScenarioEnabled)
            {
                result.Add(_crashReportingReportErrorDiagnosticScenarioFactory());
            }
            
            if (_featureFlagProvider.DiagnosticCrashReportingTestCrashScenarioEnabled)
            {
                result.Add(_crashReportingTestCrashDiagnosticScenarioFactory());
            }

            // A new List is built on every call, and the caller receives it typed as IEnumerable.
            return Task.FromResult<IEnumerable<IDiagnosticScenario>>(result);
        }
    }
}
