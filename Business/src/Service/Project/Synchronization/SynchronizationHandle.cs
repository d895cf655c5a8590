/*
 * Tracks one synchronization run of a project: its status, its session id, a cancellation source,
 * step progress and the errors collected along the way. The synchronization code drives it through
 * internal calls. Starts moves it to Running, and non-critical errors pile up through
 * AddSynchronizationExceptions. The run then ends either with SetException, giving Cancelled or
 * Faulted, or with Completes, giving SucceededPerfectly or SucceededWithNonCriticalErrors. Commit
 * and rollback are delegates supplied by the creator and run only when requested. Callers read the
 * outcome through Status and GetSynchronizationException, and can stop the run through
 * CancelSynchronization and the exposed token.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Exceptions.Synchronization;
using Business.Contract.Manager;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Project.Synchronization;
using Business.Implementation.Synchronization;
using Common.Extension;
using PropertyChanged;

namespace Business.Service.Project.Synchronization
{
    internal class SynchronizationHandle : ISynchronizationHandle, INotifyPropertyChanged
    {
        private readonly IProject _project;
        private readonly Func<Task> _commitDelegate;
        private readonly Func<Task> _rollbackDelegate;
        /// <summary>
        /// Cap on stored non-critical exceptions, 10000 by default. Summary entries can push the
        /// list past this cap.
        /// </summary>
        private readonly int _synchronizationExceptionMaxCapacity;

        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Holds the final outcome exception: the original cancellation exception, a critical-error
        /// wrapper, or a wrapper of the collected non-critical errors. It stays null until one of
        /// these is set.
        /// </summary>
        private Exception _synchronizationException;

        private SynchronizationStatus _status;
        private readonly System.Collections.Generic.List<SynchronizationException> _synchronizationExceptions;
        private string _synchronizationSessionId;
        private readonly Lazy<SynchronizationProgress> _lazySynchronizationProgress;

        public event PropertyChangedEventHandler PropertyChanged;

        public SynchronizationHandle(
            IProject project,
            Func<Task> commitDelegate,
            Func<Task> rollbackDelegate,
            int synchronizationExceptionMaxCapacity = 10000)
        {
            project.AssertNotNull(nameof(project));
            commitDelegate.AssertNotNull(nameof(commitDelegate));
            rollbackDelegate.AssertNotNull(nameof(rollbackDelegate));

            _project = project;
            _commitDelegate = commitDelegate;
            _rollbackDelegate = rollbackDelegate;
            _synchronizationExceptionMaxCapacity = synchronizationExceptionMaxCapacity;
            _cancellationTokenSource = new CancellationTokenSource();
            _synchronizationExceptions = new System.Collections.Generic.List<SynchronizationException>();
            // Progress is built on first access and covers every SynchronizationStepType value
            // except None and Restore.
            _lazySynchronizationProgress = new Lazy<SynchronizationProgress>(() => new SynchronizationProgress(
                Enum.GetValues(typeof(SynchronizationStepType)).Cast<SynchronizationStepType>().Where(s => s != SynchronizationStepType.None && s != SynchronizationStepType.Restore)));

            Status = SynchronizationStatus.NotStarted;
        }

        public IProject TargetProject => _project;

        public SynchronizationStatus Status
        {
            get => _status;
            // The setter is private, so the status changes only through Starts, SetException and
            // Completes.
            private set => _status = value;
        }

        /// <summary>
        /// The token comes from the single source created in the constructor, so after
        /// CancelSynchronization every holder of the token sees the cancellation.
        /// </summary>
        public CancellationToken CancellationToken => _cancellationTokenSource.Token;

        public ISynchronizationProgress SynchronizationProgress
            => SynchronizationProgressImpl;

        internal SynchronizationProgress SynchronizationProgressImpl
            => _lazySynchronizationProgress.Value;

        public string SynchronizationSessionId
        {
            get => _synchronizationSessionId;
            private set => _synchronizationSessionId = value;
        }

        public void CancelSynchronization()
        {
            // Proceed to cancelation.

            _cancellationTokenSource.Cancel();
        }

        public Exception GetSynchronizationException()
        {
            return _synchronizationException;
        }

        /// <summary>
        /// Runs the creator's commit delegate; Status is not changed here.
        /// </summary>
        internal Task CommitAsync()
        {
            return _commitDelegate.Invoke();
        }

        internal Task RollbackAsync()
        {
            return _rollbackDelegate.Invoke();
        }

        internal void AddSynchronizationExceptions(System.Collections.Generic.IEnumerable<SynchronizationException> exceptions)
        {
            if (!exceptions.Any())
            {
                return;
            }

            // Remaining quota. It is negative once summary entries have pushed the list beyond
            // capacity.
            int toBeInserted = _synchronizationExceptionMaxCapacity - _synchronizationExceptions.Count;
            int totalInserting = exceptions.Count();

            // If there's still some quota remaining to insert exceptions:
            if (toBeInserted > 0)
            {
                // Example: with capacity 10000, 9998 stored and 5 incoming, 2 are added. The
                // branch below then adds one entry saying 3 were skipped, giving 10001 entries.
                _synchronizationExceptions.AddRange(exceptions.Take(toBeInserted));
            }

            // If quota is full:
            if (toBeInserted <= 0)
            {
                // Once the list is full, no incoming exception is stored. Each later batch adds a
                // single summary entry counting the whole batch, so the list still grows by one
                // per call.
                _synchronizationExceptions.Add(new SynchronizationException(
                    message: $"{totalInserting} additional synchronization exceptions were skipped...",
                    innerException: null));
            }

            // If not all exceptions were inserted:
            else if (totalInserting > toBeInserted)
            {
                _synchronizationExceptions.Add(new SynchronizationException(
                    message: $"{totalInserting - toBeInserted} additional synchronization exceptions were skipped...",
                    innerException: null));
            }
        }

        internal void Starts()
        {
            // Only moves from NotStarted, so calling this again or after the run ends leaves the status
            // unchanged.
            if (Status == SynchronizationStatus.NotStarted)
            {
                Status = SynchronizationStatus.Running;
            }
        }

        /// <summary>
        /// The session id appears in error messages only if it is set before SetException or
        /// Completes builds them.
        /// </summary>
        internal void SetSynchronizationSesssionId(string sessionId)
        {
            SynchronizationSessionId = sessionId;
        }

        /// <summary>
        /// Cancellation keeps the original exception; any other exception is wrapped with project
        /// and session info and marks the run as Faulted.
        /// </summary>
        internal void SetException(Exception e)
        {
            // The raw exception is stored first and kept as it is for cancellation.
            // TaskCanceledException derives from OperationCanceledException, so the second check
            // alone matches both.
            _synchronizationException = e;

            // Handle cancellation as special case:
            if (e is TaskCanceledException || e is OperationCanceledException)
            {
                Status = SynchronizationStatus.Cancelled;
            }

            // Handle other as real error.
            else
            {
                _synchronizationException = new SynchronizationCriticalErrorException(
                    message: $"Critical error occurred while synchronizing " +
                             $"{GetSynchronizationInfo()}", innerException: e);
                // Non-critical errors collected earlier are not included in this critical wrapper;
                // only the passed exception is.
                Status = SynchronizationStatus.Faulted;
            }
        }

        internal void Completes()
        {
            // Evaluate if status is completed with successful result or with error(s).

            // Any exceptions recorded?
            if (_synchronizationExceptions.Any())
            {
                // Completes does not check the current status, so calling it after SetException
                // replaces both the stored exception and the Cancelled or Faulted status.
                _synchronizationException = new SynchronizationSucceededWithErrorsException(
                    $"Minor errors occurred while synchronizing {GetSynchronizationInfo()}", _synchronizationExceptions);
                Status = SynchronizationStatus.SucceededWithNonCriticalErrors;
            }

            // No exceptions recorded at all.
            else
            {
                Status = SynchronizationStatus.SucceededPerfectly;
            }
        }

        private string GetSynchronizationInfo()
        {
            // Example: code "A1", id 7 and session "s1" give "Project [Code: A1, Id: 7], Sync
            // session [Id: s1]". Without a session id, only the project part is returned.
            string projectInfo = $"Project [Code: {TargetProject?.Code}, Id: {TargetProject?.Id}]";
            if (string.IsNullOrEmpty(SynchronizationSessionId))
            {
                return projectInfo;
            }

            return $"{projectInfo}, Sync session [Id: {SynchronizationSessionId}]";
        }
    }
}
