/*
 * Produces the session that later steps work in; it takes no input (Nothing) and returns an
 * ISynchronizationSession. A session that failed earlier is reused before anything new is created.
 * Otherwise the stored installation is used, or one is created through the installation service,
 * and then a new session is created for the project and that installation. Each object created is
 * handed to its manager from the configuration, so the managers and the services stay in step.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Installation;
using TalreRen.RDrive.Synchronization.Contract.Session;
using TalreRen.RDrive.Synchronization.Contract.Steps;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.Steps
{
    /// <summary>
    /// Resumes the last unsuccessful session, or opens a new one for the installation, creating the
    /// installation first when none is stored.
    /// </summary>
    internal class SessionInitializationSynchronizationStep : BaseSynchronizationStep<Nothing, ISynchronizationSession>
    {
        private readonly IInstallationService _installationService;
        private readonly ISynchronizationSessionService _synchronizationSessionService;

        public SessionInitializationSynchronizationStep(IInstallationService installationService, ISynchronizationSessionService synchronizationSessionService)
        {
            _installationService = installationService.AssertNotNull(nameof(installationService));
            _synchronizationSessionService = synchronizationSessionService.AssertNotNull(nameof(synchronizationSessionService));
        }

        public override SynchronizationStep SynchronizationStep => SynchronizationStep.SessionInitialization;

        protected override async Task<ISynchronizationSession> ExecuteStepAsync(ISynchronizationConfiguration configuration, IProgress<double?> stepProgress, Nothing input, CancellationToken cancellationToken)
        {
            IProject project = configuration.Project.AssertNotNull(nameof(configuration.Project));
            IInstallationManager installationManager = configuration.InstallationManager.AssertNotNull(nameof(configuration.InstallationManager));
            ISynchronizationSessionManager sessionManager = configuration.SynchronizationSessionManager.AssertNotNull(nameof(configuration.SynchronizationSessionManager));

            // Resuming is checked first, so an unsuccessful session is returned as it is, and no
            // installation lookup or creation happens on that path.
            if (sessionManager.TryGetLastUnsucessfulSession(out var session))
                return session;

            if (!installationManager.TryGetInstallation(out var installation))
            {
                // Device info is collected and awaited before the create call starts. The
                // cancellation token goes only to the service call, not to the collect call.
                installation = await _installationService.CreateInstallationAsync(project, await installationManager.CollectDeviceInfoAsync(), cancellationToken);
                // The manager learns of the new installation before any session is created, so it
                // keeps the installation even if session creation then fails.
                installationManager.OnInstallationCreated(installation);
            }

            session = await _synchronizationSessionService.CreateSynchronizationSessionAsync(project, installation, await sessionManager.CollectClientMetaDataAsync(), cancellationToken);
            // The manager gets the same session object that is returned to the caller.
            sessionManager.OnSynchronizationSessionCreated(session);
            return session;
        }
    }
}
