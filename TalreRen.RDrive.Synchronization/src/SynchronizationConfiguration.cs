/*
 * Holds the twelve collaborators a synchronization run needs and creates them through a nested
 * fluent builder. Callers set each collaborator with an overloaded With call chosen by the
 * argument's interface type, in any order, and then call Build. Build checks every field and
 * copies them into a new configuration whose properties cannot be set from outside. The
 * constructor is private, so the builder is the only way to get an instance, and every
 * configuration it returns has all twelve properties non-null.
 */
using TalreRen.RDrive.Synchronization.Contract;
using System;

namespace TalreRen.RDrive.Synchronization
{
    public sealed class SynchronizationConfiguration : ISynchronizationConfiguration
    {
        /// <summary>
        /// Private so that only the nested Builder, which can reach it, creates instances. Build's
        /// object initializer depends on this access together with the private setters.
        /// </summary>
        private SynchronizationConfiguration() { }
        /// <summary>
        /// Each property has a private setter. Within this class the only assignment is Build's
        /// object initializer, so a built configuration keeps the references it was created with.
        /// </summary>
        public ISynchronizationInitializer SynchronizationInitializer { get; private set; }
        public IProject Project { get; private set; }
        public IInstallationManager InstallationManager { get; private set; }
        public IProgress<SynchronizationProgress> Progress { get; private set; }
        public ISynchronizationSessionManager SynchronizationSessionManager { get; private set; }
        public ISynchronizationLocalDataCollector SynchronizationLocalDataCollector { get; private set; }
        public ISynchronizationDataProgressListener SynchronizationDataProgressListener { get; private set; }
        public ISynchronizationResourceTransferProgressListener SynchronizationResourceTransferProgressListener { get; private set; }
        public ISynchronizationRemoteDataManager SynchronizationRemoteDataManager { get; private set; }
        public ISynchronizationRemoteDataHandler SynchronizationRemoteDataHandler { get; private set; }
        public ISynchronizationErrorListener SynchronizationErrorListener { get; private set; }
        public ISynchronizationFinalizer SynchronizationFinalizer { get; private set; }

        /// <summary>
        /// Collects collaborators in mutable fields and validates them only in Build, so a partly
        /// filled builder is fine until then. One builder can Build repeatedly, and each call
        /// yields a new configuration holding the current references. Later With calls leave
        /// configurations that were already built unchanged.
        /// </summary>
        public sealed class Builder
        {
            /// <summary>
            /// There is one field per configuration property. Each starts null and stays null until
            /// the matching With overload sets it.
            /// </summary>
            private ISynchronizationInitializer _synchronizationInitializer;
            private IProgress<SynchronizationProgress> _progress;
            private ISynchronizationSessionManager _synchronizationSessionManager;
            private ISynchronizationLocalDataCollector _synchronizationLocalDataCollector;
            private ISynchronizationResourceTransferProgressListener _synchronizationResourceTransferProgressListener;
            private ISynchronizationRemoteDataHandler _synchronizationRemoteDataHandler;
            private ISynchronizationErrorListener _synchronizationErrorListener;
            private ISynchronizationRemoteDataManager _synchronizationRemoteDataManager;
            private IInstallationManager _installationManager;
            private IProject _project;
            private ISynchronizationFinalizer _synchronizationFinalizer;
            private ISynchronizationDataProgressListener _synchronizationDataProgressListener;

            /// <summary>
            /// The overload is picked from the argument's static type. An object implementing
            /// several of these interfaces must be cast to choose its slot, and a bare null literal
            /// is ambiguous and does not compile. A typed null is accepted here and rejected later
            /// by Build.
            /// </summary>
            public SynchronizationConfiguration.Builder With(ISynchronizationInitializer initializer)
            {
                // A second call with the same interface type replaces the earlier value, so the
                // last one set wins.
                _synchronizationInitializer = initializer;
                // Returning the builder itself allows chained calls, such as new
                // Builder().With(project).With(progress) and so on, ending in Build().
                return this;
            }
            public SynchronizationConfiguration.Builder With(IProject project)
            {
                _project = project;
                return this;
            }
            /// <summary>
            /// This progress sink is separate from the data and resource transfer progress
            /// listeners set by the overloads below. Each fills its own field, and Build requires
            /// all three.
            /// </summary>
            public SynchronizationConfiguration.Builder With(IProgress<SynchronizationProgress> progress)
            {
                _progress = progress;
                return this;
            }
            public SynchronizationConfiguration.Builder With(IInstallationManager installationManager)
            {
                _installationManager = installationManager;
                return this;
            }
            public SynchronizationConfiguration.Builder With(ISynchronizationSessionManager sessionManager)
            {
                _synchronizationSessionManager = sessionManager;
                return this;
            }
            public SynchronizationConfiguration.Builder With(ISynchronizationLocalDataCollector localDataCollector)
            {
                _synchronizationLocalDataCollector = localDataCollector;
                return this;
            }
            public SynchronizationConfiguration.Builder With(ISynchronizationDataProgressListener synchronizationDataProgressListener)
            {
                _synchronizationDataProgressListener = synchronizationDataProgressListener;
                return this;
            }
            public SynchronizationConfiguration.Builder With(ISynchronizationResourceTransferProgressListener synchronizationResourceTransferProgressListener)
            {
                _synchronizationResourceTransferProgressListener = synchronizationResourceTransferProgressListener;
                return this;
            }
            public SynchronizationConfiguration.Builder With(ISynchronizationRemoteDataManager remoteDataManager)
            {
                _synchronizationRemoteDataManager = remoteDataManager;
                return this;
            }
            public SynchronizationConfiguration.Builder With(ISynchronizationRemoteDataHandler remoteDataHandler)
            {
                _synchronizationRemoteDataHandler = remoteDataHandler;
                return this;
            }
            public SynchronizationConfiguration.Builder With(ISynchronizationErrorListener errorListener)
            {
                _synchronizationErrorListener = errorListener;
                return this;
            }
            public SynchronizationConfiguration.Builder With(ISynchronizationFinalizer finalizer)
            {
                _synchronizationFinalizer = finalizer;
                return this;
            }
            /// <summary>
            /// Every field is checked before anything is built, in the order listed. The first null
            /// one throws ArgumentNullException named after the outer property, so an empty builder
            /// fails with the name SynchronizationInitializer and no configuration is created.
            /// </summary>
            public SynchronizationConfiguration Build()
            {
                var synchronizationInitializer = _synchronizationInitializer ?? throw new ArgumentNullException(nameof(SynchronizationInitializer));
                var project = _project ?? throw new ArgumentNullException(nameof(Project));
                var progress = _progress ?? throw new ArgumentNullException(nameof(Progress));
                var installationManager = _installationManager ?? throw new ArgumentNullException(nameof(InstallationManager));
                var synchronizationErrorListener = _synchronizationErrorListener ?? throw new ArgumentNullException(nameof(SynchronizationErrorListener));
                var synchronizationLocalDataCollector = _synchronizationLocalDataCollector ?? throw new ArgumentNullException(nameof(SynchronizationLocalDataCollector));
                var synchronizationDataProgressListener = _synchronizationDataProgressListener ?? throw new ArgumentNullException(nameof(SynchronizationDataProgressListener));
                var synchronizationResourceTransferProgressListener = _synchronizationResourceTransferProgressListener ?? throw new ArgumentNullException(nameof(SynchronizationResourceTransferProgressListener));
                var synchronizationRemoteDataHandler = _synchronizationRemoteDataHandler ?? throw new ArgumentNullException(nameof(SynchronizationRemoteDataHandler));
                var synchronizationRemoteDataManager = _synchronizationRemoteDataManager ?? throw new ArgumentNullException(nameof(SynchronizationRemoteDataManager));
                var synchronizationSessionManager = _synchronizationSessionManager ?? throw new ArgumentNullException(nameof(SynchronizationSessionManager));
                var synchronizationFinalizer = _synchronizationFinalizer ?? throw new ArgumentNullException(nameof(SynchronizationFinalizer));
                // Reaching this point means all twelve locals are non-null. The outer class's
                // private constructor and setters can be used here because Builder is nested
                // inside it.
                return new SynchronizationConfiguration
                {
                    SynchronizationInitializer = synchronizationInitializer,
                    InstallationManager = installationManager,
                    Project = project,
                    Progress = progress,
                    SynchronizationErrorListener = synchronizationErrorListener,
                    SynchronizationLocalDataCollector = synchronizationLocalDataCollector,
                    SynchronizationDataProgressListener = synchronizationDataProgressListener,
                    SynchronizationResourceTransferProgressListener = synchronizationResourceTransferProgressListener,
                    SynchronizationRemoteDataHandler = synchronizationRemoteDataHandler,
                    SynchronizationRemoteDataManager = synchronizationRemoteDataManager,
                    SynchronizationSessionManager = synchronizationSessionManager,
                    SynchronizationFinalizer = synchronizationFinalizer
                };
            }
        }
    }
}
