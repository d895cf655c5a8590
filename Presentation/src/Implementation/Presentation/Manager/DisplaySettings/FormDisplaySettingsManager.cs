/*
 * Supplies form display settings for the current project by mapping each process display settings
 * emission to a read-only adapter over its FormDisplaySettings part. Each emission produces a new
 * adapter, so views learn of changes through the base class's DisplaySettings being replaced, not
 * through property notices on the adapter. The adapter only reads the wrapped object and never
 * changes it.
 */
using System;
using System.Reactive.Linq;
using Business.Contract.Service.Process;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.ViewModel.Form.Summary;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.Manager.DisplaySettings
{
    public class FormDisplaySettingsManager : BaseDisplaySettingsManager<IFormDisplaySettings>
    {
        private readonly IProcessDisplaySettingsService _processDisplaySettingsService;

        public FormDisplaySettingsManager(IProjectManager projectManager, IProcessDisplaySettingsService processDisplaySettingsService) : base(projectManager)
        {
            processDisplaySettingsService.AssertNotNull(nameof(processDisplaySettingsService));
            _processDisplaySettingsService = processDisplaySettingsService;
        }

        /// <summary>
        /// A new decorator is made per emission, so its reference changes even when the flag values
        /// are the same as before.
        /// </summary>
        protected override IObservable<IFormDisplaySettings> ObserveDisplaySettings() =>
            _processDisplaySettingsService.ObserveProcessDisplaySettings().Select(settings => new FormDisplaySettingsDecorator(settings.FormDisplaySettings));

        /// <summary>
        /// Forwards each flag to the wrapped object on every read, so its values are those of that
        /// object at read time. It inherits ReactiveObject but raises no change notices of its own.
        /// </summary>
        private class FormDisplaySettingsDecorator : ReactiveObject, IFormDisplaySettings
        {
            /// <summary>
            /// Stored as given. If it is null, reading any flag throws a NullReferenceException.
            /// </summary>
            private readonly FormDisplaySettings _formDisplaySettings;

            public FormDisplaySettingsDecorator(FormDisplaySettings formDisplaySettings)
            {
                _formDisplaySettings = formDisplaySettings;
            }

            public bool ShowFormCreatedBy => _formDisplaySettings.ShowFormCreatedBy;

            public bool ShowFormCreatedDate => _formDisplaySettings.ShowFormCreatedDate;

            public bool ShowFormReceivedDate => _formDisplaySettings.ShowFormReceivedDate;

            public bool ShowFormDocumentCount => _formDisplaySettings.ShowFormDocumentCount;

            public bool ShowFormItemCount => _formDisplaySettings.ShowFormItemCount;

            public bool ShowFormPercentage => _formDisplaySettings.ShowFormPercentage;

            public bool ShowFormStatus => _formDisplaySettings.ShowFormStatus;

            public bool ShowFormTemplateTitle => _formDisplaySettings.ShowFormTemplateTitle;

            public bool ShowFormThumbnail => _formDisplaySettings.ShowFormThumbnail;
        }
    }
}
