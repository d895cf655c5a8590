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
            private readonly ProcessDisplaySettings _processDisplaySettings;

            public ProcessDisplaySettingsDecorator(ProcessDisplaySettings processDisplaySettings)
            {
                _processDisplaySettings = processDisplaySettings;
            }
        }
    }
}
