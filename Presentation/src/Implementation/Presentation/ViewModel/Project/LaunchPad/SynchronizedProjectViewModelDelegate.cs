/*
 * Turns project service data into launch pad sync state: whether unsynced changes exist, and a
 * formatted last-synchronization date with a relative-time message. The date stream follows
 * project updates. For a downloaded project it polls the last sync info on a fixed interval and
 * formats each result. Dates pass through the converter to local time before formatting, and age
 * is measured against a configured warning threshold.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project;
using Common.Extension;
using Presentation.Contract.Converter.DateTime;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Provider;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Project.LaunchPad;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad
{
    public class SynchronizedProjectViewModelDelegate : ISynchronizedProjectViewModelDelegate
    {
        private readonly IConstantProvider _constantProvider;

        private readonly IProjectService _projectService;

        private readonly IDateTimeConverter _dateTimeConverter;

        private readonly IDateFormatter _dateFormatter;

        private readonly IDateTimeFormatter _dateTimeFormatter;

        public SynchronizedProjectViewModelDelegate(
            IConstantProvider constantProvider,
            IProjectService projectService,
            IDateTimeConverter dateTimeConverter,
            IDateFormatter dateFormatter,
            IDateTimeFormatter dateTimeFormatter
        )
        {
            constantProvider.AssertNotNull(nameof(constantProvider));
            dateTimeConverter.AssertNotNull(nameof(dateTimeConverter));
            dateFormatter.AssertNotNull(nameof(dateFormatter));
            dateTimeFormatter.AssertNotNull(nameof(dateTimeFormatter));

            _constantProvider = constantProvider;
            _projectService = projectService;
            _dateTimeConverter = dateTimeConverter;
            _dateFormatter = dateFormatter;
            _dateTimeFormatter = dateTimeFormatter;
        }

        public IObservable<bool> ObserveHasUnsyncedData(IProject project)
        {
            // Maps the change count to a flag. Zero or fewer gives false; for example, 3 pending
            // changes gives true.
            return _projectService.ObserveUnsynchronizedChanges(project).Select(c => c > 0);
        }

        public IObservable<(string lastModifiedDate, InformativeMessage syncMessage)> ObserveLastSynchronizationDate(
            IProject project)
        {
            // Each project update starts a new inner stream. The outer Switch drops the previous
            // polling loop, so only one poll runs at a time.
            return _projectService.ObserveProject(project).Select(agg =>
            {
                if (agg.LocalDataStatus == ProjectLocalDataStatus.NotDownloaded)
                {
                    // A project that has not been downloaded yields a single pair of nulls and no
                    // polling. The tuple element names differ from the return type, but tuple
                    // conversion goes by position.
                    return Observable.Return((dateTitle: default(string), message: default(InformativeMessage)));
                }

                // StartWith(0) makes the first fetch happen immediately rather than after one
                // interval. The inner Switch discards a slow fetch once the next tick starts a new
                // one.
                return Observable
                    .Interval(_constantProvider.ProjectLastSynchronizationDateProbingInterval)
                    .StartWith(0)
                    .Select(_ => _projectService.GetLastSynchronizationInfoAsync(project).ToObservable()
                        .Catch(Observable.Return(default(ProjectLastSynchronizationInfo?))))
                    .Switch()
                    .Select(lastSyncDates =>
                    {
                        // Null info, whether from a failure or from the service, clears both the
                        // title and the message.
                        if (!lastSyncDates.HasValue)
                        {
                            return (dateTitle: default(string), message: default(InformativeMessage));
                        }

                        return CreateInformativeMessage(lastSyncDates.Value.EndingDate);
                    });
            }).Switch();
        }

        /// <summary>
        /// Builds the absolute date title and a relative message. The message is a Warning when the
        /// sync is older than the threshold and an Info otherwise.
        /// </summary>
        private (string dateTitle, InformativeMessage message) CreateInformativeMessage(DateTimeOffset lastSyncDate)
        {
            var dateTimeLocal = _dateTimeConverter.ToLocalDateTime(lastSyncDate);

            var dateTitle = string.Format(
                Resources.i18n.Strings.ProjectLaunchPadLastSynchronizationDateMessage,
                _dateFormatter.Format(dateTimeLocal)
            );

            // Local now is compared with the local sync time. With a two-day threshold, a sync
            // three days old gives a Warning and one a day old gives an Info. Exactly the
            // threshold still counts as Info, because the comparison is strictly greater.
            var now = System.DateTime.Now;
            var relative = _dateTimeFormatter.FormatRelatively(now, dateTimeLocal);
            if (now - dateTimeLocal > _constantProvider.ProjectLastSynchronizationDateWarningThreshold)
            {
                return (dateTitle, message: InformativeMessage.Warning(relative));
            }

            return (dateTitle, message: InformativeMessage.Info(relative));
        }
    }
}
