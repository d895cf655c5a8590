/*
 * Bundles everything SynchronizeDataAsync receives: the project, hooks for initialization and
 * finalization, the local data collector, remote data settings and handling, the session and
 * installation managers, and listeners for progress and minor errors. Each member is an interface,
 * so callers supply their own implementation for each stage.
 */
using System;
using CoreWebApi.Sync;

namespace TalreRen.RDrive.Synchronization.Contract
{

    public interface ISynchronizationConfiguration
    {
        ISynchronizationInitializer SynchronizationInitializer { get; }
        IProject Project { get; }
        IProgress<SynchronizationProgress> Progress { get;  }
        IInstallationManager InstallationManager { get; }
        ISynchronizationSessionManager SynchronizationSessionManager { get; }
        ISynchronizationLocalDataCollector SynchronizationLocalDataCollector { get; }
        ISynchronizationDataProgressListener SynchronizationDataProgressListener { get; }
        ISynchronizationResourceTransferProgressListener SynchronizationResourceTransferProgressListener { get; }
        ISynchronizationRemoteDataManager SynchronizationRemoteDataManager { get; }
        ISynchronizationRemoteDataHandler SynchronizationRemoteDataHandler { get; }
        ISynchronizationErrorListener SynchronizationErrorListener { get; }
        ISynchronizationFinalizer SynchronizationFinalizer { get; }
    }
}
