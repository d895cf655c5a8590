/*
 * Builds a synchronization configuration for one user and project. It first creates a context from
 * the user and project, then passes that context to a set of injected component factories whose
 * products are chained into a SynchronizationConfiguration builder. The remote data manager is the
 * exception: it is built from the options and the optional session options instead of the context.
 * The caller gets back both the built configuration and the context's SynchronizationHandle, so it
 * can follow the run that the configured components report into. Each call creates a new context
 * and a new set of components.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Project.Synchronization;
using Business.Implementation.Synchronization.Context;
using Business.Service.Project.Synchronization;
using Common.Extension;
using System;
using TalreRen.RDrive.Synchronization;
using TalreRen.RDrive.Synchronization.Contract;
using IProject = Business.Contract.Model.Project.IProject;

namespace Business.Implementation.Synchronization
{
    /// <summary>
    /// Holds only delegates and keeps no per-call state, so one instance can serve several
    /// CreateConfiguration calls.
    /// </summary>
    internal class SynchronizationConfigurationFactory : ISynchronizationConfigurationFactory
    {
        /// <summary>
        /// Produces the context that every other factory except the remote data manager factory
        /// receives; its SynchronizationHandle is what CreateConfiguration returns.
        /// </summary>
        private readonly Func<IUser, IProject, IRealmSynchronizationContext> _realmSynchronizationContextFactory;
        private readonly Func<IRealmSynchronizationContext, ISynchronizationInitializer> _synchronizationInitializerFactory;
        private readonly Func<IRealmSynchronizationContext, IProgress<TalreRen.RDrive.Synchronization.Contract.SynchronizationProgress>> _synchronizationProgressHandlerFactory;
        private readonly Func<IRealmSynchronizationContext, IInstallationManager> _installationManagerFactory;
        private readonly Func<IRealmSynchronizationContext, ISynchronizationSessionManager> _synchronizationSessionManagerFactory;
        private readonly Func<IRealmSynchronizationContext, ISynchronizationLocalDataCollector> _synchronizationLocalDataCollectorFactory;
        private readonly Func<IRealmSynchronizationContext, ISynchronizationDataProgressListener> _synchronizationDataProgressListenerFactory;
        private readonly Func<IRealmSynchronizationContext, ISynchronizationResourceTransferProgressListener> _synchronizationResourceTransferProgressListenerFactory;
        /// <summary>
        /// The only factory not keyed on the context: it takes the caller's options and the
        /// optional session options, which may be null.
        /// </summary>
        private readonly Func<SynchronizationOptions, SynchronizationSessionOptions?, ISynchronizationRemoteDataManager> _synchronizationRemoteDataManagerFactory;
        private readonly Func<IRealmSynchronizationContext, ISynchronizationRemoteDataHandler> _synchronizationRemoteDataHandlerFactory;
        private readonly Func<IRealmSynchronizationContext, ISynchronizationErrorListener> _synchronizationErrorListenerFactory;
        private readonly Func<IRealmSynchronizationContext, ISynchronizationFinalizer> _synchronizationFinalizerFactory;

        /// <summary>
        /// Each delegate is run through AssertNotNull with its parameter name before being stored,
        /// so the null check happens at construction rather than when CreateConfiguration first
        /// invokes the delegate.
        /// </summary>
        public SynchronizationConfigurationFactory(
            Func<IUser, IProject, IRealmSynchronizationContext> realmSynchronizationContextFactory,
            Func<IRealmSynchronizationContext, ISynchronizationInitializer> synchronizationInitializerFactory,
            Func<IRealmSynchronizationContext, IProgress<TalreRen.RDrive.Synchronization.Contract.SynchronizationProgress>> synchronizationProgressHandlerFactory,
            Func<IRealmSynchronizationContext, IInstallationManager> installationManagerFactory,
            Func<IRealmSynchronizationContext, ISynchronizationSessionManager> synchronizationSessionManagerFactory,
            Func<IRealmSynchronizationContext, ISynchronizationLocalDataCollector> synchronizationLocalDataCollectorFactory,
            Func<IRealmSynchronizationContext, ISynchronizationDataProgressListener> synchronizationDataProgressListenerFactory,
            Func<IRealmSynchronizationContext, ISynchronizationResourceTransferProgressListener> synchronizationResourceTransferProgressListenerFactory,
            Func<SynchronizationOptions, SynchronizationSessionOptions?, ISynchronizationRemoteDataManager> synchronizationRemoteDataManagerFactory,
            Func<IRealmSynchronizationContext, ISynchronizationRemoteDataHandler> synchronizationRemoteDataHandlerFactory,
            Func<IRealmSynchronizationContext, ISynchronizationErrorListener> synchronizationErrorListenerFactory,
            Func<IRealmSynchronizationContext, ISynchronizationFinalizer> synchronizationFinalizerFactory)
        {
            _realmSynchronizationContextFactory = realmSynchronizationContextFactory.AssertNotNull(nameof(realmSynchronizationContextFactory));
            _synchronizationInitializerFactory = synchronizationInitializerFactory.AssertNotNull(nameof(synchronizationInitializerFactory));
            _synchronizationProgressHandlerFactory = synchronizationProgressHandlerFactory.AssertNotNull(nameof(synchronizationProgressHandlerFactory));
            _installationManagerFactory = installationManagerFactory.AssertNotNull(nameof(installationManagerFactory));
            _synchronizationSessionManagerFactory = synchronizationSessionManagerFactory.AssertNotNull(nameof(synchronizationSessionManagerFactory));
            _synchronizationLocalDataCollectorFactory = synchronizationLocalDataCollectorFactory.AssertNotNull(nameof(synchronizationLocalDataCollectorFactory));
            _synchronizationDataProgressListenerFactory = synchronizationDataProgressListenerFactory.AssertNotNull(nameof(synchronizationDataProgressListenerFactory));
            _synchronizationResourceTransferProgressListenerFactory = synchronizationResourceTransferProgressListenerFactory.AssertNotNull(nameof(synchronizationResourceTransferProgressListenerFactory));
            _synchronizationRemoteDataManagerFactory = synchronizationRemoteDataManagerFactory.AssertNotNull(nameof(synchronizationRemoteDataManagerFactory));
            _synchronizationRemoteDataHandlerFactory = synchronizationRemoteDataHandlerFactory.AssertNotNull(nameof(synchronizationRemoteDataHandlerFactory));
            _synchronizationErrorListenerFactory = synchronizationErrorListenerFactory.AssertNotNull(nameof(synchronizationErrorListenerFactory));
            _synchronizationFinalizerFactory = synchronizationFinalizerFactory.AssertNotNull(nameof(synchronizationFinalizerFactory));
        }
        /// <summary>
        /// synchronizationSessionOptions defaults to null and goes unchanged to the remote data
        /// manager factory only. User and project go to the context factory, and project is also
        /// wrapped directly in a BusinessProjectAdapter.
        /// </summary>
        public (ISynchronizationConfiguration Configuration, SynchronizationHandle Handle) CreateConfiguration(
            IUser user,
            IProject project,
            SynchronizationOptions options,
            SynchronizationSessionOptions? synchronizationSessionOptions = null)
        {
            // The context is created first because all later factories except the remote data
            // manager take it. One context per call keeps the components of one configuration tied
            // to the same handle and project, and apart from those of other calls.
            IRealmSynchronizationContext context = _realmSynchronizationContextFactory(user, project);

            // Each With argument is evaluated before its call, so every factory is invoked exactly
            // once, in the listed order, before Build runs.
            ISynchronizationConfiguration configuration = new SynchronizationConfiguration.Builder()
                .With(new BusinessProjectAdapter(project))
                .With(_synchronizationInitializerFactory(context))
                .With(_synchronizationProgressHandlerFactory(context))
                .With(_installationManagerFactory(context))
                .With(_synchronizationSessionManagerFactory(context))
                .With(_synchronizationLocalDataCollectorFactory(context))
                .With(_synchronizationDataProgressListenerFactory(context))
                .With(_synchronizationResourceTransferProgressListenerFactory(context))
                .With(_synchronizationRemoteDataManagerFactory(options, synchronizationSessionOptions))
                .With(_synchronizationRemoteDataHandlerFactory(context))
                .With(_synchronizationErrorListenerFactory(context))
                .With(_synchronizationFinalizerFactory(context))
                .Build();

            // Returning the handle from the same context lets the caller observe what
            // context-based components record on it, such as the started state, progress steps and
            // added exceptions.
            return (configuration, context.SynchronizationHandle);
        }
    }
}
