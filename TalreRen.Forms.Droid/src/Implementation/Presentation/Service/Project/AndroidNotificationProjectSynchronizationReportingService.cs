/*
 * Shows one ongoing, silent Android notification for each project while it synchronizes. The
 * notification's progress bar and small icon follow the synchronization handle's reported
 * percentage and current step. A start call subscribes to the handle and records the subscription
 * and a random notification id per project. The matching completion call removes that record, ends
 * the subscription and cancels the notification. The per-project map is the shared state between
 * the two calls and decides whether a call does anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project.Synchronization;
using Common.Extension;
using AndroidX.Core.App;
using Presentation.Contract.Service.Project;
using TalreRen.Forms.Droid.Helper;
using Android.App;
using Android.Widget;
using Presentation.Extension;
using Common.Contract.Logger;
using ReactiveUI;
using System.Reactive.Disposables;
using Task = System.Threading.Tasks.Task;
using ApplicationService.Contract.Message;

namespace TalreRen.Forms.Droid.Implementation.Presentation.Service.Project
{
    public class AndroidNotificationProjectSynchronizationReportingService : IProjectSynchronizationReportingService
    {
        private readonly Func<Context> _contextProvider;
        private readonly Func<NotificationCompat.Builder> _notificationBuilderProvider;
        /// <summary>
        /// Holds one entry per project whose synchronization is being reported. It is keyed by the
        /// project object, so repeated calls must pass an equal project to be recognised.
        /// </summary>
        private readonly IDictionary<IProject, ProjectSynchronizationInfo> _projectSynchronizationInfoMapping;

        public AndroidNotificationProjectSynchronizationReportingService(Func<Context> contextProvider, Func<NotificationCompat.Builder> notificationBuilderProvider)
        {
            contextProvider.AssertNotNull(nameof(contextProvider));
            notificationBuilderProvider.AssertNotNull(nameof(notificationBuilderProvider));

            _contextProvider = contextProvider;
            _notificationBuilderProvider = notificationBuilderProvider;
            _projectSynchronizationInfoMapping = new Dictionary<IProject, ProjectSynchronizationInfo>();
        }

        #region Implementation of IProjectSynchronizationReportingService

        /// <summary>
        /// Ignores a second start for a project that already has an entry, so only the first handle
        /// for that project drives the notification. The entry is added only after the subscription
        /// exists, which lets a completion call find and dispose it.
        /// </summary>
        public void OnProjectSynchronizationStarted(IProject project, ISynchronizationHandle synchronizationHandle, IDictionary<string, object>? attachments = null)
        {
            if (_projectSynchronizationInfoMapping.ContainsKey(project))
            {
                // Project synchronization already running..
                return;
            }

            // Groups the progress subscription so completion can end it with a single Dispose.
            CompositeDisposable disposables = new CompositeDisposable();

            Context context = _contextProvider.Invoke();
            NotificationManager notificationManager = context.GetSystemService(Context.NotificationService) as NotificationManager;
            NotificationCompat.Builder notificationBuilder = _notificationBuilderProvider.Invoke();

            // Pending intent to open the app..
            Intent intent = new Intent(context, typeof(MainActivity));
            // Tapping the notification opens the main activity. The intent is immutable, and
            // request code 0 is used for every project.
            PendingIntent pendingIntent = PendingIntent.GetActivity(context, 0, intent, PendingIntentFlags.Immutable);

            // Update notification..
            notificationBuilder.SetContentTitle(string.Format(global::Presentation.Resources.i18n.Strings.ProjectSynchronizationSynchronizationProgressReportingTitle, project?.DisplayName))
                .SetLargeIcon(BitmapFactory.DecodeResource(context.Resources, 2131231167))
                .SetSilent(true)
                .SetOngoing(true)
                .SetContentIntent(pendingIntent)
                .SetPriority((int)NotificationPriority.Low);

            // Chosen before this project is added to the map, so it only avoids ids held by other
            // running synchronizations.
            int notificationId = GenerateNotificationId();

            // Watches two values of the handle together. ReactiveUI emits the current pair on
            // subscription and again whenever either changes, and each emission rebuilds the
            // notification and reposts it under the same id.
            synchronizationHandle.WhenAnyValue(h => h.SynchronizationProgress.TotalPercentageComplete, h => h.SynchronizationProgress.CurrentSynchronizationStep)
                .Subscribe(x =>
                {
                    (double? totalPercentageComplete, SynchronizationStepType currentSynchronizationStep) = x;

                    // Update progress regarding the synchronization..
                    if (totalPercentageComplete.HasValue)
                    {
                        // The progress bar is capped at 100 and the percentage is cast to int,
                        // which truncates it. For example, 42.9 shows as 42. A null percentage
                        // leaves the previous progress unchanged.
                        notificationBuilder.SetProgress(100, (int)totalPercentageComplete.Value, false);
                    }

                    // Set icon depending on the current state..
                    int iconResource = currentSynchronizationStep switch
                    {
                        SynchronizationStepType.Failing or SynchronizationStepType.Failed => Android.Resource.Drawable.StatSysDownload,
                        SynchronizationStepType.Succeeding or SynchronizationStepType.Succeeded => Android.Resource.Drawable.StatSysUpload,
                        _ => Android.Resource.Drawable.StatNotifySync
                    };
                    // The icon is set on every update, so it tracks the latest step. Steps other
                    // than the four failing, failed, succeeding and succeeded values use the sync
                    // icon.
                    notificationBuilder.SetSmallIcon(iconResource);

                    // Update notification..
                    notificationManager.Notify(notificationId, notificationBuilder.Build());
                })
                .DisposeWith(disposables);

            _projectSynchronizationInfoMapping.Add(project, new ProjectSynchronizationInfo()
            {
                ProgressSubscription = disposables,
                NotificationId = notificationId
            });
        }

        /// <summary>
        /// Does nothing for a project without an entry, such as a second completion call or one
        /// that had no start. Otherwise it removes the entry first, so a later start can begin a
        /// new report. It then disposes the subscription, so no further update can repost the
        /// notification, and only then cancels it.
        /// </summary>
        public void OnProjectSynchronizationCompleted(IProject project, ISynchronizationHandle synchronizationHandle, IDictionary<string, object>? attachments = null)
        {
            if (!_projectSynchronizationInfoMapping.TryGetValue(project, out var projectSynchronizationInfo))
            {
                return;
            }

            _projectSynchronizationInfoMapping.Remove(project);

            // Stop listening to progress updates..
            projectSynchronizationInfo.ProgressSubscription?.Dispose();

            Context context = _contextProvider.Invoke();
            NotificationManager notificationManager = context.GetSystemService(Context.NotificationService) as NotificationManager;

            // Remove previous notification..
            notificationManager.Cancel(projectSynchronizationInfo.NotificationId);
        }
        #endregion

        /// <summary>
        /// Draws random non-negative ints until one is not used by any current entry. With few
        /// running synchronizations the loop almost always ends on the first draw.
        /// </summary>
        private int GenerateNotificationId()
        {
            // Collects the ids in use right now. Ids freed by completed projects may be drawn
            // again.
            var bannedIds = _projectSynchronizationInfoMapping.Select(i => i.Value.NotificationId).ToHashSet();

            // Generate random unique notification id..
            Random random = new Random();
            int notificationId;
            do
            {
                notificationId = random.Next();
            } while (bannedIds.Contains(notificationId));

            return notificationId;
        }

        /// <summary>
        /// Per-project bookkeeping, copied in and out of the map by value. It keeps the
        /// notification id needed for Cancel and the subscription to dispose.
        /// </summary>
        private struct ProjectSynchronizationInfo
        {
            public int NotificationId { get; set; }
            public IDisposable? ProgressSubscription { get; set; }
        }
    }
}
