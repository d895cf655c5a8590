/*
 * Reports cancelled or faulted project synchronizations to the error tracker and skips
 * authentication failures. On completion it adds a fresh correlation id to the caller's
 * attachments, then runs the report on a background task so the callback returns at once. That
 * task tries to attach a log of project inconsistencies as extra data, which needs a logged-in
 * user and downloaded local project data. A failure while gathering that data is tracked on its
 * own, and the synchronization error is still reported with the same correlation id. Start
 * notifications are ignored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project;
using Business.Contract.Service.Project.Consistency;
using Business.Contract.Service.Project.Synchronization;
using Business.Extension;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Manager;
using Presentation.Contract.Service.Project;
using Presentation.Extension.Entity.Project.Consistency;

namespace Presentation.Implementation.Presentation.Service.Project
{
    public class ErrorReportingProjectSynchronizationReportingService : IProjectSynchronizationReportingService
    {
        /// <summary>
        /// Key under which the correlation id of a queued error report is added to the attachments
        /// dictionary.
        /// </summary>
        public const string ERROR_REPORT_CORRELATION_ID_ATTACHMENT_KEY = "ERROR_REPORT_CORRELATION_ID_ATTACHMENT_KEY";

        private readonly IProjectService _projectService;
        private readonly IProjectConsistencyService _projectConsistencyService;
        private readonly IUserManager _userManager;
        private readonly IErrorTracker _errorTracker;

        public ErrorReportingProjectSynchronizationReportingService(
            IProjectService projectService,
            IProjectConsistencyService projectConsistencyService,
            IUserManager userManager,
            IErrorTracker errorTracker)
        {
            projectService.AssertNotNull(nameof(projectService));
            projectConsistencyService.AssertNotNull(nameof(projectConsistencyService));
            userManager.AssertNotNull(nameof(userManager));
            errorTracker.AssertNotNull(nameof(errorTracker));
            
            _projectService = projectService;
            _projectConsistencyService = projectConsistencyService;
            _userManager = userManager;
            _errorTracker = errorTracker;
        }

        public void OnProjectSynchronizationStarted(
            IProject project,
            ISynchronizationHandle synchronizationHandle,
            IDictionary<string, object>? attachments = null)
        {
            // Do nothing
        }
        
        public void OnProjectSynchronizationCompleted(
            IProject project,
            ISynchronizationHandle synchronizationHandle,
            IDictionary<string, object>? attachments = null)
        {
            var synchronizationStatus = synchronizationHandle.Status;

            // Only Cancelled and Faulted handles are reported; any other status returns without
            // touching the attachments.
            if (synchronizationStatus != SynchronizationStatus.Cancelled &&
                synchronizationStatus != SynchronizationStatus.Faulted)
                return;

            try
            {
                var exception = synchronizationHandle.GetSynchronizationException();
                // No report is made when there is no exception, or when the exception or its inner
                // exception is an authentication failure.
                if (exception == null ||
                    exception.IsAuthenticationException() ||
                    exception.InnerException.IsAuthenticationException())
                    return;

                var correlationId = Guid.NewGuid().ToString();
                // With a Dictionary, Add throws if the key is already present. The outer catch
                // then hands that exception to NotifyAndTrackError, and no report is queued.
                attachments?.Add(ERROR_REPORT_CORRELATION_ID_ATTACHMENT_KEY, correlationId);

                Task.Run(async () =>
                {
                    var synchronizationException = synchronizationHandle.GetSynchronizationException();
                    if (synchronizationException == null) return;

                    // The extras dictionary is created only when inconsistencies are to be added,
                    // so IsValueCreated below tells whether extras exist; otherwise TrackError
                    // gets null.
                    var lazyExtra = new Lazy<IDictionary<string, string>>(() => new Dictionary<string, string>());

                    var correlationIdExtraInfo = correlationId;

                    try
                    {
                        var user = _userManager.LoggedInUser;
                        
                        var projectStatus = await _projectService
                            .ObserveProject(project)
                            .FirstAsync();

                        // Inconsistencies are collected only with a logged-in user and when the
                        // first emitted project status shows local data other than NotDownloaded.
                        if (user != null && projectStatus.LocalDataStatus != ProjectLocalDataStatus.NotDownloaded)
                        {
                            var inconsistencies = await _projectConsistencyService
                                .CollectProjectInconsitenciesAsync(user, project);
                            if (inconsistencies.Any())
                            {
                                lazyExtra.Value.Add(
                                    "ProjectInconsistencies",
                                    inconsistencies.ToLogString(user, project));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure while gathering extras is tracked separately, and execution
                        // falls through, so the synchronization error is still reported
                        // afterwards.
                        _errorTracker.TrackError(e);
                    }

                    if (lazyExtra.IsValueCreated)
                    {
                        _errorTracker.TrackError(synchronizationException, null, lazyExtra.Value, () => correlationIdExtraInfo);
                    }
                    else
                    {
                        _errorTracker.TrackError(synchronizationException, null, null, () => correlationIdExtraInfo);
                    }
                });
            }
            catch (Exception e)
            {
                _errorTracker.NotifyAndTrackError(e);
            }
        }
    }
}
