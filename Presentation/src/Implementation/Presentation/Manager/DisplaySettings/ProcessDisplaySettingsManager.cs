/*
 * Turns the process display settings stream into a stream of the presentation-side process
 * settings interface by wrapping each emitted value in a private decorator. The form manager keeps
 * only the FormDisplaySettings part of each value from this service; here the whole value is
 * wrapped. The decorator renames the process-specific flags to the same item flag names the issue
 * decorator exposes, so both kinds of summary share one property set.
 */
using System;
using System.Reactive.Linq;
using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.ViewModel.Item.Summary;
using Presentation.ViewModel.Process.Summary;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.Manager.DisplaySettings
{
    /// <summary>
    /// Supplies process display settings from the same service that feeds the form settings
    /// manager, wrapping each value.
    /// </summary>
    public class ProcessDisplaySettingsManager : BaseDisplaySettingsManager<IProcessDisplaySettings>
    {
        /// <summary>
        /// Used only by ObserveDisplaySettings; the base constructor receives just the project
        /// manager.
        /// </summary>
        private readonly IProcessDisplaySettingsService _processDisplaySettingsService;

        public ProcessDisplaySettingsManager(IProjectManager projectManager, IProcessDisplaySettingsService processDisplaySettingsService) : base(projectManager)
        {
            processDisplaySettingsService.AssertNotNull(nameof(processDisplaySettingsService));
            _processDisplaySettingsService = processDisplaySettingsService;
        }

        /// <summary>
        /// Creates a new decorator for each emitted value, so the published reference changes on
        /// every update even when the settings are equal.
        /// </summary>
        protected override IObservable<IProcessDisplaySettings> ObserveDisplaySettings() =>
            _processDisplaySettingsService.ObserveProcessDisplaySettings().Select(settings => new ProcessDisplaySettingsDecorator(settings));

        /// <summary>
        /// Adapts the business process display settings to the presentation interface.
        /// </summary>
        private class ProcessDisplaySettingsDecorator : ReactiveObject, IProcessDisplaySettings
        {
            /// <summary>
            /// Each getter reads this wrapped value on every call, with nothing copied or cached.
            /// Because no property change is raised here, an update reaches subscribers only as a
            /// fresh decorator from the stream.
            /// </summary>
            private readonly ProcessDisplaySettings _processDisplaySettings;

            public ProcessDisplaySettingsDecorator(ProcessDisplaySettings processDisplaySettings)
            {
                _processDisplaySettings = processDisplaySettings;
            }

            /// <summary>
            /// Drawing and location flags pass through under the same names. The properties that
            /// follow map Process-named flags to Item-named ones; for example, ShowItemClientId
            /// returns ShowProcessClientId.
            /// </summary>
            public bool ShowDrawingTitle => _processDisplaySettings.ShowDrawingTitle;

            public bool ShowLocationTitle => _processDisplaySettings.ShowLocationTitle;

            public bool ShowItemClientId => _processDisplaySettings.ShowProcessClientId;

            public bool ShowItemTitle => _processDisplaySettings.ShowProcessTitle;

            public bool ShowItemSubtitle => _processDisplaySettings.ShowProcessSubtitle;

            public bool ShowItemThumbnail => _processDisplaySettings.ShowProcessThumbnail;

            public bool ShowItemLabel => _processDisplaySettings.ShowProcessLabel;

            public bool ShowItemCreatedBy => _processDisplaySettings.ShowProcessCreatedBy;

            public bool ShowItemCreatedDate => _processDisplaySettings.ShowProcessCreatedDate;

            public bool ShowItemReceivedDate => _processDisplaySettings.ShowProcessReceivedDate;

            public bool ShowItemDocumentCount => _processDisplaySettings.ShowProcessDocumentCount;

            public bool ShowItemItemCount => _processDisplaySettings.ShowProcessItemCount;

            public bool ShowItemPercentage => _processDisplaySettings.ShowProcessPercentage;

            /// <summary>
            /// This is the last renamed flag: ShowItemStatus returns ShowProcessStatus, matching
            /// how the issue decorator reads ShowIssueStatus.
            /// </summary>
            public bool ShowItemStatus => _processDisplaySettings.ShowProcessStatus;
        }
    }
}
