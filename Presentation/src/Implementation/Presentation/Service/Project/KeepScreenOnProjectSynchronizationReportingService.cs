/*
 * Keeps the device screen on while at least one project synchronization is running. The start and
 * completion callbacks add or remove the handle in a set under a lock and work out whether the set
 * is non-empty. They then schedule that value onto the main thread scheduler, where the display
 * setting changes only if it differs from the current one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicationService.Contract.Device;
using Business.Contract.Service.Project.Synchronization;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Service.Project;

namespace Presentation.Implementation.Presentation.Service.Project
{
    public class KeepScreenOnProjectSynchronizationReportingService : IProjectSynchronizationReportingService
    {
        private readonly ILogger _logger;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IDeviceDisplayService _deviceDisplayService;

        private readonly object _lock;
        /// <summary>
        /// Handles of running synchronizations. Because this is a set, a handle started twice
        /// counts once and one completion removes it. For example, two different starts give two
        /// entries, and the screen stays on until both complete.
        /// </summary>
        private readonly HashSet<ISynchronizationHandle> _synchronizationHandles;

        public KeepScreenOnProjectSynchronizationReportingService(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IDeviceDisplayService deviceDisplayService)
        {
            logger.AssertNotNull(nameof(logger));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            deviceDisplayService.AssertNotNull(nameof(deviceDisplayService));

            _logger = logger;
            _schedulerProvider = schedulerProvider;
            _deviceDisplayService = deviceDisplayService;

            _synchronizationHandles = new HashSet<ISynchronizationHandle>();
            _lock = new object();
        }

        public void OnProjectSynchronizationStarted(
            global::Business.Contract.Model.Project.IProject project,
            ISynchronizationHandle synchronizationHandle,
            IDictionary<string, object>? attachments = null)
        {
            lock (_lock)
            {
                _synchronizationHandles.Add(synchronizationHandle);
                SetKeepScreenOnIfNeeded();
            }
        }

        public void OnProjectSynchronizationCompleted(
            global::Business.Contract.Model.Project.IProject project,
            ISynchronizationHandle synchronizationHandle,
            IDictionary<string, object>? attachments = null)
        {
            lock (_lock)
            {
                _synchronizationHandles.Remove(synchronizationHandle);
                SetKeepScreenOnIfNeeded();
            }
        }

        private void SetKeepScreenOnIfNeeded()
        {
            // This is read under the caller's lock and captured by value, so the scheduled action
            // uses the decision made at call time and does not read the set on the main thread.
            var shouldKeepScreenOn = _synchronizationHandles.Any();

            _schedulerProvider.MainThreadScheduler.Schedule(0, (scheduler, state) =>
            {
                // Comparing with the current setting avoids redundant writes and log lines. An
                // error from the setter is logged and does not escape the scheduled action.
                if (shouldKeepScreenOn != _deviceDisplayService.KeepScreenOn)
                {
                    _logger.Debug($"Setting KeepScreenOn to {shouldKeepScreenOn}");

                    try
                    {
                        _deviceDisplayService.KeepScreenOn = shouldKeepScreenOn;
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e);
                    }
                }

                return System.Reactive.Disposables.Disposable.Empty;
            });
        }
    }
}
