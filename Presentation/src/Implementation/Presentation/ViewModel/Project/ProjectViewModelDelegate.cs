/*
 * Supplies the project view with synchronization options and a live message about when the project
 * last synchronized. The options come from two feature preview settings, are read once per call,
 * and fall back to null on any failure. The message stream follows project status and a refresh
 * trigger, polls the last synchronization info on a fixed interval while local data exists, and
 * turns each result into an info or warning message depending on its age.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project;
using Business.Contract.Service.Project.Synchronization;
using Common.Extension;
using Newtonsoft.Json;
using Presentation.Contract.Converter.DateTime;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Implementation.Presentation.Provider;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Project;

namespace Presentation.Implementation.Presentation.ViewModel.Project
{
    public class ProjectViewModelDelegate : IProjectViewModelDelegate
    {
        private readonly IFeaturePreviewConfigurationManager _featurePreviewConfigurationManager;
        private readonly IConstantProvider _constantProvider;
        private readonly IProjectService _projectService;
        private readonly IDateTimeConverter _dateTimeConverter;
        private readonly IDateFormatter _dateFormatter;
        private readonly IDateTimeFormatter _dateTimeFormatter;

        public ProjectViewModelDelegate(
            IFeaturePreviewConfigurationManager featurePreviewConfigurationManager,
            IConstantProvider constantProvider,
            IProjectService projectService,
            IDateTimeConverter dateTimeConverter,
            IDateFormatter dateFormatter,
            IDateTimeFormatter dateTimeFormatter)
        {
            featurePreviewConfigurationManager.AssertNotNull(nameof(featurePreviewConfigurationManager));
            constantProvider.AssertNotNull(nameof(constantProvider));
            projectService.AssertNotNull(nameof(projectService));
            dateTimeConverter.AssertNotNull(nameof(dateTimeConverter));
            dateFormatter.AssertNotNull(nameof(dateFormatter));
            dateTimeFormatter.AssertNotNull(nameof(dateTimeFormatter));

            _featurePreviewConfigurationManager = featurePreviewConfigurationManager;
            _constantProvider = constantProvider;
            _projectService = projectService;
            _dateTimeConverter = dateTimeConverter;
            _dateFormatter = dateFormatter;
            _dateTimeFormatter = dateTimeFormatter;
        }

        /// <summary>
        /// The two previews are awaited one after the other. A preview that comes back null leaves
        /// UseResourceDownloadPaging null rather than false.
        /// </summary>
        public async Task<SynchronizationSessionOptions?> GetSynchronizationSessionOptionsAsync(IProject project)
        {
            try
            {
                var synchronizationResourcePagingFeaturePreview = await _featurePreviewConfigurationManager
                    .GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.SynchronizationResourcePaging);

                var synchronizationDataPullOverrideMaxChunkSizeFeaturePreview = await _featurePreviewConfigurationManager
                    .GetFeaturePreviewConfigurationAsync(FeaturePreviewNameRegistry.SynchronizationDataPullOverrideMaxChunkSize);
                int? overrideMaxChunkSize = null;
                if (synchronizationDataPullOverrideMaxChunkSizeFeaturePreview != null
                    && synchronizationDataPullOverrideMaxChunkSizeFeaturePreview.IsEnabled)
                {
                    // The chunk size override is read from the preview's Meta JSON only when that
                    // preview exists and is enabled. An empty Meta falls back to the default
                    // configuration value.
                    var configuration = !string.IsNullOrEmpty(synchronizationDataPullOverrideMaxChunkSizeFeaturePreview.Meta)
                        ? JsonConvert.DeserializeObject<FeaturePreviewConfigurationRegistry.SynchronizationDataPullOverrideMaxChunkSizeConfiguration>(synchronizationDataPullOverrideMaxChunkSizeFeaturePreview.Meta)
                        : default;
                    overrideMaxChunkSize = configuration.MaxChunkSize;
                }

                return new SynchronizationSessionOptions
                {
                    UseResourceDownloadPaging = synchronizationResourcePagingFeaturePreview?.IsEnabled,
                    PullDataMaxChunkSize = overrideMaxChunkSize,
                };
            }
            catch
            {
                // ignored
            }

            // Reached only when something in the try throws, such as a failed preview lookup or
            // malformed Meta JSON. The caller then gets null instead of options.
            return null;
        }

        /// <summary>
        /// Nothing is emitted until ObserveProject emits. StartWith on the trigger lets the first
        /// status produce a message without waiting for a refresh. Each new status or trigger
        /// replaces the inner stream, and the outer Switch disposes the previous poll.
        /// </summary>
        public IObservable<InformativeMessage?> ObserveLastSynchronizationDate(IProject project, IObservable<Unit> refreshTriggerObservable)
        {
            return _projectService
                .ObserveProject(project)
                .CombineLatest(refreshTriggerObservable.StartWith(Unit.Default), (status, _) => status)
                .Select(projectStatusAggregate =>
                {
                    // With no local data, a single null is emitted and no polling starts.
                    if (projectStatusAggregate.LocalDataStatus == ProjectLocalDataStatus.NotDownloaded)
                    {
                        return Observable.Return<InformativeMessage?>(null);
                    }

                    // StartWith(0) makes the first query immediate instead of one interval later.
                    // The inner Switch discards a query still running when the next tick starts a
                    // new one, so an older answer cannot overwrite a newer one.
                    return Observable.Interval(_constantProvider.ProjectLastSynchronizationDateProbingInterval)
                        .StartWith(0)
                        .Select(_ => _projectService.GetLastSynchronizationInfoAsync(project).ToObservable())
                        .Switch()
                        .Select(lastSyncDates =>
                        {
                            // No recorded synchronization yields a null message, the same as the
                            // not-downloaded case.
                            if (!lastSyncDates.HasValue)
                            {
                                return null;
                            }

                            return CreateInformativeMessage(lastSyncDates.Value.EndingDate);
                        });
                })
                .Switch();
        }

        /// <summary>
        /// The stored date is converted to local time before formatting, and the relative text uses
        /// the same now as the age check below.
        /// </summary>
        private InformativeMessage? CreateInformativeMessage(DateTimeOffset lastSyncDate)
        {
            var lastSyncedDateTime = _dateTimeConverter.ToLocalDateTime(lastSyncDate);

            var syncDate = _dateFormatter.Format(lastSyncedDateTime);
            var now = DateTime.Now;
            var syncTime = _dateTimeFormatter.FormatRelatively(now, lastSyncedDateTime);
            var message = string.Format(Strings.ProjectLastSynchronizationDateMessage, syncDate, syncTime);

            // The comparison is strict, so an age exactly equal to the threshold still gives an
            // info message. With a one-day threshold, a sync 30 hours ago gives a warning and one
            // 20 hours ago gives info.
            if (now - lastSyncedDateTime > _constantProvider.ProjectLastSynchronizationDateWarningThreshold)
            {
                return InformativeMessage.Warning(message);
            }

            return InformativeMessage.Info(message);
        }
    }
}
