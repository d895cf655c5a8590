/*
 * Defers work until a project's running synchronization has finished. Callers check
 * IsProjectSynchronizing and then queue task factories. Factories are grouped per synchronization
 * handle in a shared dictionary guarded by _lock, and the first factory for a handle subscribes to
 * that handle's Status. When the status reaches Faulted or one of the succeeded states, all queued
 * factories for the handle start together on the thread pool, and the handle's entry is dropped.
 */
using Business.Contract.Model.Project;
using Business.Contract.Service.Project.Synchronization;
using Common.Extension;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading.Tasks;

namespace Business.Implementation.Data.Remover
{
    public class ProjectSynchronizationScheduler : IProjectSynchronizationScheduler
    {
        private readonly IProjectSynchronizationService _projectSynchronizationService;
        /// <summary>
        /// Queued factories, keyed by the handle of the synchronization they wait for; an entry
        /// exists only from the first queued factory until the handle leaves its running state.
        /// </summary>
        private readonly IDictionary<ISynchronizationHandle, ICollection<Func<Task>>> _projectTaskList;
        private readonly object _lock;

        public ProjectSynchronizationScheduler(IProjectSynchronizationService projectSynchronizationService)
        {
            projectSynchronizationService.AssertNotNull(nameof(projectSynchronizationService));
            _projectSynchronizationService = projectSynchronizationService;
            _projectTaskList = new Dictionary<ISynchronizationHandle, ICollection<Func<Task>>>();
            _lock = new object();
        }

        public bool IsProjectSynchronizing(IProject project)
        {
            return _projectSynchronizationService.IsProjectSynchronizing(project);
        }

        public void ExecuteTaskWhenSynchronizationIsSuccessful(IProject project, Func<Task> taskFactory)
        {
            // With no running synchronization nothing is queued and the factory is never invoked,
            // so callers must run the work themselves in that case.
            if (!IsProjectSynchronizing(project))
            {
                return;
            }

            var syncHandle = _projectSynchronizationService.GetRunningSynchronizationHandle(project);

            lock (_lock)
            {
                if (!_projectTaskList.TryGetValue(syncHandle, out var taskFactories))
                {
                    taskFactories = new List<Func<Task>>();
                    _projectTaskList.Add(syncHandle, taskFactories);

                    // Only the first factory for a handle subscribes, so each handle gets one
                    // status subscription however many factories are queued.
                    syncHandle.WhenAnyValue(h => h.Status)
                        .Subscribe(s =>
                        {
                            if (s == SynchronizationStatus.Running || s == SynchronizationStatus.NotStarted)
                                return;

                            // Faulted starts the queued tasks just like the succeeded states; a
                            // status outside the five named here removes the entry without running
                            // anything.
                            if (s == SynchronizationStatus.Faulted || s == SynchronizationStatus.SucceededPerfectly || s == SynchronizationStatus.SucceededWithNonCriticalErrors)
                            {
                                var taskFactoris = _projectTaskList[syncHandle];

                                // All factories are invoked at once and combined with WhenAll on
                                // the thread pool, so they run concurrently and the status
                                // callback does not wait for them.
                                Task.Run(() => Task.WhenAll(taskFactoris.Select(f => f())));
                            }

                            lock (_lock)
                            {
                                _projectTaskList.Remove(syncHandle);
                            }
                        });
                }

                taskFactories.Add(taskFactory);
            }
        }
    }
}
