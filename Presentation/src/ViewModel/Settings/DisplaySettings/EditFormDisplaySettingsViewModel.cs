/*
 * A settings screen that lets the user switch individual form summary fields on or off, previews
 * the result and saves it back into the process-level display settings. On first activation it
 * loads the current settings into a private mutable working copy and builds grouped toggle options
 * whose getters and setters read and write that copy. A preview view model is requested for the
 * same copy. SaveAsync merges the copy into the last loaded process settings, persists them and
 * leaves the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Form;
using Business.Contract.Service.Process;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Collection;
using Presentation.ViewModel.Form.Summary;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ApplicationService.Contract.Navigation;

namespace Presentation.ViewModel.Settings.DisplaySettings
{
    /// <summary>
    /// Supplies the base class with grouped options and a preview, both bound on the main thread,
    /// and a save action working on FormSummaryViewModel previews.
    /// </summary>
    public class EditFormDisplaySettingsViewModel : BaseEditDisplaySettingsViewModel<FormSummaryViewModel>
    {
        readonly IProcessDisplaySettingsService _processDisplaySettingsService;
        readonly IFormDisplaySettingsViewModelDelegate _formDisplaySettingsViewModelDelegate;
        readonly FormDisplaySettingsOptions _options;
        /// <summary>
        /// The single working copy shared by every option getter and setter, the preview request
        /// and SaveAsync; it is replaced only in content, never as an instance.
        /// </summary>
        readonly MutableFormDisplaySettings _mutableFormDisplaySettings;

        public EditFormDisplaySettingsViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IProcessDisplaySettingsService processDisplaySettingsService,
            IFormDisplaySettingsViewModelDelegate formDisplaySettingsViewModelDelegate,
            FormDisplaySettingsOptions? options = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, navigationService)
        {
            // Precondition: the settings service must not be null, since both loading and saving
            // depend on it.
            processDisplaySettingsService.AssertNotNull(nameof(processDisplaySettingsService));

            _processDisplaySettingsService = processDisplaySettingsService;
            _formDisplaySettingsViewModelDelegate = formDisplaySettingsViewModelDelegate;
            // Without options, Default() gives a FormTemplate of null, which is passed on to the
            // preview request.
            _options = options ?? FormDisplaySettingsOptions.Default();
            _mutableFormDisplaySettings = new MutableFormDisplaySettings();
        }

        #region Overrides

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Every emission from the service overwrites the working copy, dropping any unsaved
            // toggles, and builds and binds a fresh option list.
            _processDisplaySettingsService.ObserveProcessDisplaySettings().Subscribe(settings =>
            {
                _mutableFormDisplaySettings.InitFrom(settings);

                // Three groups with nine options in total (2 + 2 + 5), one per flag of the working
                // copy; each option reads and writes its flag through the lambdas, so toggling
                // needs no extra wiring.
                Observable.Return(new List<IGrouping<string, DisplaySettingsOptionViewModel>>
                {
                    new Grouping<string, DisplaySettingsOptionViewModel>
                    {
                        Key = Resources.i18n.Strings.DisplaySettingsFormDisplaySettingsBasicInfoOptionGroupTitle,
                        Values = new List<DisplaySettingsOptionViewModel>
                        {
                            new DisplaySettingsOptionViewModel(
                                Resources.i18n.Strings.DisplaySettingsFormDisplaySettingsTemplateTitleOptionTitle,
                                () => _mutableFormDisplaySettings.ShowFormTemplateTitle,
                                v => _mutableFormDisplaySettings.ShowFormTemplateTitle = v,
                                true),
                            new DisplaySettingsOptionViewModel(
                                Resources.i18n.Strings.DisplaySettingsFormDisplaySettingsThumbnailOptionTitle,
                                () => _mutableFormDisplaySettings.ShowFormThumbnail,
                                v => _mutableFormDisplaySettings.ShowFormThumbnail = v,
                                true),
                        }
                    },
                    new Grouping<string, DisplaySettingsOptionViewModel>
                    {
                        Key = Resources.i18n.Strings.DisplaySettingsFormDisplaySettingsLinksOptionGroupTitle,
                        Values = new List<DisplaySettingsOptionViewModel>
                        {
                            new DisplaySettingsOptionViewModel(
                                Resources.i18n.Strings.DisplaySettingsFormDisplaySettingsLinkedItemsOptionTitle,
                                () => _mutableFormDisplaySettings.ShowFormItemCount,
                                v => _mutableFormDisplaySettings.ShowFormItemCount = v,
                                true),
                            new DisplaySettingsOptionViewModel(
                                Resources.i18n.Strings.DisplaySettingsFormDisplaySettingsLinkedDocumentsOptionTitle,
                                () => _mutableFormDisplaySettings.ShowFormDocumentCount,
                                v => _mutableFormDisplaySettings.ShowFormDocumentCount = v,
                                true),
                        }
                    },
                    new Grouping<string, DisplaySettingsOptionViewModel>
                    {
                        Key = Resources.i18n.Strings.DisplaySettingsFormDisplaySettingsAdditionalInfoOptionGroupTitle,
                        Values = new List<DisplaySettingsOptionViewModel>
                        {
                            new DisplaySettingsOptionViewModel(
                                Resources.i18n.Strings.DisplaySettingsFormDisplaySettingsStatusOptionTitle,
                                () => _mutableFormDisplaySettings.ShowFormStatus,
                                v => _mutableFormDisplaySettings.ShowFormStatus = v,
                                true),
                            new DisplaySettingsOptionViewModel(
                                Resources.i18n.Strings.DisplaySettingsFormDisplaySettingsPercentageOptionTitle,
                                () => _mutableFormDisplaySettings.ShowFormPercentage,
                                v => _mutableFormDisplaySettings.ShowFormPercentage = v,
                                true),
                            new DisplaySettingsOptionViewModel(
                                Resources.i18n.Strings.DisplaySettingsFormDisplaySettingsCreatedByOptionTitle,
                                () => _mutableFormDisplaySettings.ShowFormCreatedBy,
                                v => _mutableFormDisplaySettings.ShowFormCreatedBy = v,
                                true),
                            new DisplaySettingsOptionViewModel(
                                Resources.i18n.Strings.DisplaySettingsFormDisplaySettingsCreatedDateOptionTitle,
                                () => _mutableFormDisplaySettings.ShowFormCreatedDate,
                                v => _mutableFormDisplaySettings.ShowFormCreatedDate = v,
                                true),
                            new DisplaySettingsOptionViewModel(
                                Resources.i18n.Strings.DisplaySettingsFormDisplaySettingsReceivedDateOptionTitle,
                                () => _mutableFormDisplaySettings.ShowFormReceivedDate,
                                v => _mutableFormDisplaySettings.ShowFormReceivedDate = v,
                                true),
                        }
                    },
                }).ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Options);
            });

            // Runs once at first activation, separately from the settings subscription, and passes
            // the live working copy rather than a snapshot, so later InitFrom calls and toggles
            // change the object the preview holds.
            _formDisplaySettingsViewModelDelegate
                .GetPreviewViewModelAsync(_mutableFormDisplaySettings, _options.FormTemplate)
                .ToObservable()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.PreviewViewModel);
        }

        /// <summary>
        /// The settings are persisted before navigating away; if SetProcessDisplaySettingsAsync
        /// throws, the pop is never reached and the screen stays open.
        /// </summary>
        protected override async Task SaveAsync()
        {
            await _processDisplaySettingsService
                .SetProcessDisplaySettingsAsync(_mutableFormDisplaySettings.ToProcessDisplaySettings());

            // Leaves the screen by popping the navigation stack, passing false.
            await NavigationService
                .PopNavigationStackAsync(false);
        }

        #endregion

        #region Private

        /// <summary>
        /// Holds the editable form flags as [Reactive] properties, so every assignment, including
        /// those made by InitFrom, raises a property change notification, together with the last
        /// loaded process settings needed to rebuild a full object on save.
        /// </summary>
        private class MutableFormDisplaySettings : ReactiveObject, IFormDisplaySettings
        {
            [Reactive] public bool ShowFormCreatedBy { get; set; }
            [Reactive] public bool ShowFormCreatedDate { get; set; }
            [Reactive] public bool ShowFormReceivedDate { get; set; }
            [Reactive] public bool ShowFormDocumentCount { get; set; }
            [Reactive] public bool ShowFormItemCount { get; set; }
            [Reactive] public bool ShowFormPercentage { get; set; }
            [Reactive] public bool ShowFormStatus { get; set; }
            [Reactive] public bool ShowFormTemplateTitle { get; set; }
            [Reactive] public bool ShowFormThumbnail { get; set; }

            /// <summary>
            /// Snapshot of the settings last passed to InitFrom; ToProcessDisplaySettings
            /// dereferences it, so InitFrom must run before saving.
            /// </summary>
            public ProcessDisplaySettings ProcessDisplaySettings { get; private set; }

            /// <summary>
            /// Stores the whole settings object and copies its nine form flags into the reactive
            /// properties; settings.FormDisplaySettings must not be null.
            /// </summary>
            public void InitFrom(ProcessDisplaySettings settings)
            {
                ProcessDisplaySettings = settings;

                var formDisplaySettings = settings.FormDisplaySettings;

                ShowFormCreatedBy = formDisplaySettings.ShowFormCreatedBy;
                ShowFormCreatedDate = formDisplaySettings.ShowFormCreatedDate;
                ShowFormReceivedDate = formDisplaySettings.ShowFormReceivedDate;
                ShowFormDocumentCount = formDisplaySettings.ShowFormDocumentCount;
                ShowFormItemCount = formDisplaySettings.ShowFormItemCount;
                ShowFormPercentage = formDisplaySettings.ShowFormPercentage;
                ShowFormStatus = formDisplaySettings.ShowFormStatus;
                ShowFormTemplateTitle = formDisplaySettings.ShowFormTemplateTitle;
                ShowFormThumbnail = formDisplaySettings.ShowFormThumbnail;
            }

            /// <summary>
            /// Builds a new FormDisplaySettings from the current flag values, detached from this
            /// object.
            /// </summary>
            public FormDisplaySettings ToFormDisplaySettings()
            {
                return new FormDisplaySettings
                {
                    ShowFormCreatedBy = ShowFormCreatedBy,
                    ShowFormCreatedDate = ShowFormCreatedDate,
                    ShowFormReceivedDate = ShowFormReceivedDate,
                    ShowFormDocumentCount = ShowFormDocumentCount,
                    ShowFormItemCount = ShowFormItemCount,
                    ShowFormPercentage = ShowFormPercentage,
                    ShowFormStatus = ShowFormStatus,
                    ShowFormTemplateTitle = ShowFormTemplateTitle,
                    ShowFormThumbnail = ShowFormThumbnail,
                };
            }

            /// <summary>
            /// Copies every process-level flag unchanged from the stored snapshot and replaces only
            /// the form section. For example, if the loaded settings had ShowProcessTitle true and
            /// ShowFormStatus true and the user switched status off, the result has
            /// ShowProcessTitle true and ShowFormStatus false.
            /// </summary>
            public ProcessDisplaySettings ToProcessDisplaySettings()
            {
                return new ProcessDisplaySettings
                {
                    ShowDrawingTitle = ProcessDisplaySettings.ShowDrawingTitle,
                    ShowLocationTitle = ProcessDisplaySettings.ShowLocationTitle,
                    ShowProcessClientId = ProcessDisplaySettings.ShowProcessClientId,
                    ShowProcessCreatedBy = ProcessDisplaySettings.ShowProcessCreatedBy,
                    ShowProcessCreatedDate = ProcessDisplaySettings.ShowProcessCreatedDate,
                    ShowProcessReceivedDate = ProcessDisplaySettings.ShowProcessReceivedDate,
                    ShowProcessDocumentCount = ProcessDisplaySettings.ShowProcessDocumentCount,
                    ShowProcessItemCount = ProcessDisplaySettings.ShowProcessItemCount,
                    ShowProcessPercentage = ProcessDisplaySettings.ShowProcessPercentage,
                    ShowProcessStatus = ProcessDisplaySettings.ShowProcessStatus,
                    ShowProcessTitle = ProcessDisplaySettings.ShowProcessTitle,
                    ShowProcessSubtitle = ProcessDisplaySettings.ShowProcessSubtitle,
                    ShowProcessLabel = ProcessDisplaySettings.ShowProcessLabel,
                    ShowProcessThumbnail = ProcessDisplaySettings.ShowProcessThumbnail,
                    FormDisplaySettings = ToFormDisplaySettings(),
                };
            }
        }

        #endregion
    }
}
