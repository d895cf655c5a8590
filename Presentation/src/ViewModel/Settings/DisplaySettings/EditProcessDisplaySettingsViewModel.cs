/*
 * Lets the user choose which details appear on process summaries and then carries on to the form
 * display settings. On first activation it subscribes to the stored process settings, copies each
 * emission into one private mutable settings object, and binds three groups of toggle rows whose
 * getters and setters all read and write that object. The preview is built once by a delegate from
 * that same object and the optional subcategory. SaveAsync turns the object back into a stored
 * value, saves it, leaves this screen, and opens a form settings modal chosen from the previewed
 * process's first form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using Business.Contract.Model.Form;
using Business.Contract.Service.Form;
using Business.Contract.Service.Process;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Item.Summary;
using Presentation.ViewModel.Process.Summary;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ApplicationService.Contract.Navigation;

namespace Presentation.ViewModel.Settings.DisplaySettings
{
    /// <summary>
    /// Settings screen for which details appear on process summaries, offering three option groups
    /// and a preview that is backed by the same working settings.
    /// </summary>
    public class EditProcessDisplaySettingsViewModel : BaseEditDisplaySettingsViewModel<ProcessSummaryViewModel>
    {
        /// <summary>
        /// Used only in SaveAsync, to read the forms of the process shown in the preview.
        /// </summary>
        private readonly IFormService _formService;
        private readonly IProcessDisplaySettingsService _processDisplaySettingsService;
        /// <summary>
        /// Builds the modal that follows a save; its argument comes from the first form's template,
        /// or from null when the process has no forms.
        /// </summary>
        private readonly Func<FormDisplaySettingsOptions?, EditFormDisplaySettingsViewModel> _formDisplaySettingsViewModelFactory;
        /// <summary>
        /// Builds the preview from the working settings and the subcategory in _options.
        /// </summary>
        private readonly IProcessDisplaySettingsViewModelDelegate _processDisplaySettingsViewModelDelegate;
        /// <summary>
        /// Only Subcategory is read, and only when the preview is requested.
        /// </summary>
        private readonly ProcessDisplaySettingsOptions _options;
        /// <summary>
        /// Readonly, so the toggle rows, the preview and SaveAsync all share the same instance for
        /// the view model's lifetime. Replacing it would leave the preview attached to an object
        /// that the toggles no longer change.
        /// </summary>
        private readonly MutableProcessDisplaySettings _mutableProcessDisplaySettings;

        /// <summary>
        /// Only options may be omitted. The four services specific to this screen are checked
        /// below, and the remaining ones go straight to the base class.
        /// </summary>
        public EditProcessDisplaySettingsViewModel(ILogger logger,
                                                   ISchedulerProvider schedulerProvider,
                                                   IEventTracker eventTracker,
                                                   IErrorTracker errorTracker,
                                                   INavigationService navigationService,
                                                   IFormService formService,
                                                   IProcessDisplaySettingsService processDisplaySettingsService,
                                                   Func<FormDisplaySettingsOptions?, EditFormDisplaySettingsViewModel> formDisplaySettingsViewModelFactory,
                                                   IProcessDisplaySettingsViewModelDelegate processDisplaySettingsViewModelDelegate,
                                                   ProcessDisplaySettingsOptions? options = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, navigationService)
        {
            // The checks run before any field is set, so a missing dependency fails here and not
            // later during activation or save.
            formService.AssertNotNull(nameof(formService));
            processDisplaySettingsService.AssertNotNull(nameof(processDisplaySettingsService));
            formDisplaySettingsViewModelFactory.AssertNotNull(nameof(formDisplaySettingsViewModelFactory));
            processDisplaySettingsViewModelDelegate.AssertNotNull(nameof(processDisplaySettingsViewModelDelegate));
            _formService = formService;
            _processDisplaySettingsService = processDisplaySettingsService;
            _formDisplaySettingsViewModelFactory = formDisplaySettingsViewModelFactory;
            _processDisplaySettingsViewModelDelegate = processDisplaySettingsViewModelDelegate;
            // Omitted options fall back to the default, which carries no subcategory.
            _options = options ?? ProcessDisplaySettingsOptions.Default();
            // Starts with all flags false until the first stored settings arrive in
            // OnFirstActivation.
            _mutableProcessDisplaySettings = new MutableProcessDisplaySettings();
        }

        // ########################################

        protected override void OnFirstActivation()
        {
            // The base activation runs first, before this view model starts its own subscriptions.
            base.OnFirstActivation();

            // Each emission runs InitFrom before it builds the list, so new row view models are
            // created on every emission and read the values that were just copied.
            _processDisplaySettingsService
                .ObserveProcessDisplaySettings()
                .Subscribe(settings =>
                {
                    // Every emission overwrites all working values, including any unsaved toggles,
                    // and rebuilds the option list below so the rows read the fresh values through
                    // their getters.
                    _mutableProcessDisplaySettings.InitFrom(settings);

                    // Getters and setters close over the single working settings object, so a
                    // toggle writes straight into it and the preview built from that same object
                    // reflects the change without a save.
                    Observable
                        .Return(new List<IGrouping<string, DisplaySettingsOptionViewModel>>
                        {
                            new Grouping<string, DisplaySettingsOptionViewModel>
                            {
                                // The three groups hold 5, 2 and 7 rows, which is 14 in all, one
                                // for each boolean on the working object. Every row passes
                                // canBeModified: true, so none of them is locked.
                                // Observable.Return emits the list once, and ObserveOn sets
                                // Options on the main thread even when the service emits on
                                // another thread.
                                Key = Strings.DisplaySettingsProcessDisplaySettingsBasicInfoOptionGroupTitle,
                                Values = new List<DisplaySettingsOptionViewModel>
                                {
                                    new DisplaySettingsOptionViewModel(
                                        title: Strings.DisplaySettingsProcessDisplaySettingsClientIdOptionTitle,
                                        isEnabledGetter: () => _mutableProcessDisplaySettings.ShowItemClientId,
                                        isEnabledSetter: v => _mutableProcessDisplaySettings.ShowItemClientId = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        title: Strings.DisplaySettingsProcessDisplaySettingsTitleOptionTitle,
                                        isEnabledGetter: () => _mutableProcessDisplaySettings.ShowItemTitle,
                                        isEnabledSetter: v => _mutableProcessDisplaySettings.ShowItemTitle = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        title: Strings.DisplaySettingsProcessDisplaySettingsSubtitleOptionTitle,
                                        isEnabledGetter: () => _mutableProcessDisplaySettings.ShowItemSubtitle,
                                        isEnabledSetter: v => _mutableProcessDisplaySettings.ShowItemSubtitle = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        title: Strings.DisplaySettingsProcessDisplaySettingsThumbnailOptionTitle,
                                        isEnabledGetter: () => _mutableProcessDisplaySettings.ShowItemThumbnail,
                                        isEnabledSetter: v => _mutableProcessDisplaySettings.ShowItemThumbnail = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        title: Strings.DisplaySettingsProcessDisplaySettingsLabelOptionTitle,
                                        isEnabledGetter: () => _mutableProcessDisplaySettings.ShowItemLabel,
                                        isEnabledSetter: v => _mutableProcessDisplaySettings.ShowItemLabel = v,
                                        canBeModified: true),
                                }
                            },
                            new Grouping<string, DisplaySettingsOptionViewModel>
                            {
                                Key = Strings.DisplaySettingsProcessDisplaySettingsLinksOptionGroupTitle,
                                Values = new List<DisplaySettingsOptionViewModel>
                                {
                                    new DisplaySettingsOptionViewModel(
                                        title: Strings.DisplaySettingsProcessDisplaySettingsLinkedItemsOptionTitle,
                                        isEnabledGetter: () => _mutableProcessDisplaySettings.ShowItemItemCount,
                                        isEnabledSetter: v => _mutableProcessDisplaySettings.ShowItemItemCount = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        title: Strings.DisplaySettingsProcessDisplaySettingsLinkedDocumentsOptionTitle,
                                        isEnabledGetter: () => _mutableProcessDisplaySettings.ShowItemDocumentCount,
                                        isEnabledSetter: v => _mutableProcessDisplaySettings.ShowItemDocumentCount = v,
                                        canBeModified: true),
                                }
                            },
                            new Grouping<string, DisplaySettingsOptionViewModel>
                            {
                                Key = Strings.DisplaySettingsProcessDisplaySettingsAdditionalInfoOptionGroupTitle,
                                Values = new List<DisplaySettingsOptionViewModel>
                                {
                                    new DisplaySettingsOptionViewModel(
                                        title: Strings.DisplaySettingsProcessDisplaySettingsStatusOptionTitle,
                                        isEnabledGetter: () => _mutableProcessDisplaySettings.ShowItemStatus,
                                        isEnabledSetter: v => _mutableProcessDisplaySettings.ShowItemStatus = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        title: Strings.DisplaySettingsProcessDisplaySettingsPercentageOptionTitle,
                                        isEnabledGetter: () => _mutableProcessDisplaySettings.ShowItemPercentage,
                                        isEnabledSetter: v => _mutableProcessDisplaySettings.ShowItemPercentage = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        title: Strings.DisplaySettingsProcessDisplaySettingsCreatedByOptionTitle,
                                        isEnabledGetter: () => _mutableProcessDisplaySettings.ShowItemCreatedBy,
                                        isEnabledSetter: v => _mutableProcessDisplaySettings.ShowItemCreatedBy = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        title: Strings.DisplaySettingsProcessDisplaySettingsCreatedDateOptionTitle,
                                        isEnabledGetter: () => _mutableProcessDisplaySettings.ShowItemCreatedDate,
                                        isEnabledSetter: v => _mutableProcessDisplaySettings.ShowItemCreatedDate = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        title: Strings.DisplaySettingsProcessDisplaySettingsReceivedDateOptionTitle,
                                        isEnabledGetter: () => _mutableProcessDisplaySettings.ShowItemReceivedDate,
                                        isEnabledSetter: v => _mutableProcessDisplaySettings.ShowItemReceivedDate = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        title: Strings.DisplaySettingsProcessDisplaySettingsDrawingOptionTitle,
                                        isEnabledGetter: () => _mutableProcessDisplaySettings.ShowDrawingTitle,
                                        isEnabledSetter: v => _mutableProcessDisplaySettings.ShowDrawingTitle = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        title: Strings.DisplaySettingsProcessDisplaySettingsLocationOptionTitle,
                                        isEnabledGetter: () => _mutableProcessDisplaySettings.ShowLocationTitle,
                                        isEnabledSetter: v => _mutableProcessDisplaySettings.ShowLocationTitle = v,
                                        canBeModified: true),
                                }
                            },
                        })
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .BindTo(this, t => t.Options);
                });

            // The preview receives the working settings object itself rather than a snapshot,
            // which is why it can follow the toggles live; it is requested once, independent of
            // the settings subscription above.
            _processDisplaySettingsViewModelDelegate.GetPreviewViewModelAsync(
                    _mutableProcessDisplaySettings,
                    _options.Subcategory)
            .ToObservable()
            .ObserveOn(SchedulerProvider.MainThreadScheduler)
            .BindTo(this, t => t.PreviewViewModel);
        }

        /// <summary>
        /// No exception is caught here, so a failure at any await reaches the caller and skips the
        /// steps after it. For example, if the process has forms [A, B], only A's template decides
        /// the options for the modal, and B is ignored.
        /// </summary>
        protected override async Task SaveAsync()
        {
            // Settings are stored before any navigation, so a failure while storing leaves this
            // screen open and nothing else presented.
            await _processDisplaySettingsService.SetProcessDisplaySettingsAsync(_mutableProcessDisplaySettings.ToProcessDisplaySettings());

            // The settings screen is popped without animation before the form settings modal is
            // presented, so the modal opens over the screen beneath rather than over this one.
            await NavigationService.PopNavigationStackAsync(deferredViewModelDispose: false);

            // The preview view model must already be bound before saving, because its context
            // supplies the process whose forms decide which form settings to open next.
            var process = PreviewViewModel.Context.Process;
            // FirstAsync takes only the current form list and completes, so later changes to the
            // forms do not trigger a second modal.
            var forms = await _formService.ObserveForms(process)
                .FirstAsync();

            // An empty form list yields null here, and the options are then built from a null
            // template.
            var form = forms.FirstOrDefault();

            // With no forms, form?.FormTemplate gives null and From receives null. Otherwise the
            // options come from the first form's template.
            var options = FormDisplaySettingsOptions.From(form?.FormTemplate);

            // The factory is wrapped in a lambda, so the navigation service gets a way to build
            // the modal's view model from the options computed above, not a ready instance.
            await NavigationService.PresentModalAsync(() => _formDisplaySettingsViewModelFactory(options));
        }

        // ########################################

        private class MutableProcessDisplaySettings : ReactiveObject, IProcessDisplaySettings
        {
            /// <summary>
            /// Nothing is set here, so every flag is false and FormDisplaySettings holds its
            /// default until InitFrom runs.
            /// </summary>
            public MutableProcessDisplaySettings()
            {
            }

            // IItemDisplaySettings
            [Reactive] public bool ShowDrawingTitle { get; set; }
            /// <summary>
            /// [Reactive] from ReactiveUI.Fody adds change notification to each setter, so anything
            /// observing this object, such as the preview, learns about a toggle when its setter
            /// writes it.
            /// </summary>
            [Reactive] public bool ShowLocationTitle { get; set; }
            [Reactive] public bool ShowItemClientId { get; set; }
            [Reactive] public bool ShowItemCreatedBy { get; set; }
            [Reactive] public bool ShowItemCreatedDate { get; set; }
            [Reactive] public bool ShowItemReceivedDate { get; set; }
            [Reactive] public bool ShowItemDocumentCount { get; set; }
            [Reactive] public bool ShowItemItemCount { get; set; }
            [Reactive] public bool ShowItemPercentage { get; set; }
            [Reactive] public bool ShowItemStatus { get; set; }
            [Reactive] public bool ShowItemTitle { get; set; }
            [Reactive] public bool ShowItemSubtitle { get; set; }
            [Reactive] public bool ShowItemThumbnail { get; set; }
            [Reactive] public bool ShowItemLabel { get; set; }
            /// <summary>
            /// Not editable on this screen; it is carried over from the stored settings by InitFrom
            /// and written back unchanged by ToProcessDisplaySettings so a save does not drop it.
            /// </summary>
            public FormDisplaySettings FormDisplaySettings { get; private set; }

            /// <summary>
            /// Copies every stored value, so calling it again fully replaces the working state.
            /// </summary>
            public void InitFrom(ProcessDisplaySettings settings)
            {
                // The stored names and the working names differ. The ShowProcess* values map to
                // ShowItem* members, while ShowDrawingTitle and ShowLocationTitle keep their
                // names. Adding a flag means updating this method, ToProcessDisplaySettings and
                // the option list together.
                ShowDrawingTitle = settings.ShowDrawingTitle;
                ShowLocationTitle = settings.ShowLocationTitle;
                // For example, a stored ShowProcessClientId of true becomes ShowItemClientId true,
                // and the Client ID row in the basic info group then shows as enabled.
                ShowItemClientId = settings.ShowProcessClientId;
                ShowItemCreatedBy = settings.ShowProcessCreatedBy;
                ShowItemCreatedDate = settings.ShowProcessCreatedDate;
                ShowItemReceivedDate = settings.ShowProcessReceivedDate;
                ShowItemDocumentCount = settings.ShowProcessDocumentCount;
                ShowItemItemCount = settings.ShowProcessItemCount;
                ShowItemPercentage = settings.ShowProcessPercentage;
                ShowItemStatus = settings.ShowProcessStatus;
                ShowItemTitle = settings.ShowProcessTitle;
                ShowItemSubtitle = settings.ShowProcessSubtitle;
                ShowItemThumbnail = settings.ShowProcessThumbnail;
                ShowItemLabel = settings.ShowProcessLabel;
                // Assigned last and not shown by any row, so its value passes from load to save
                // unchanged.
                FormDisplaySettings = settings.FormDisplaySettings;
            }

            /// <summary>
            /// Builds a new settings value from the current toggles; the working object stays in
            /// use after this call.
            /// </summary>
            public ProcessDisplaySettings ToProcessDisplaySettings()
            {
                // Sets all 15 members, in a different order from InitFrom. Any member left out
                // here would be saved with its default value and would overwrite the stored one.
                return new ProcessDisplaySettings
                {
                    ShowDrawingTitle = ShowDrawingTitle,
                    ShowLocationTitle = ShowLocationTitle,
                    ShowProcessClientId = ShowItemClientId,
                    ShowProcessCreatedBy = ShowItemCreatedBy,
                    ShowProcessCreatedDate = ShowItemCreatedDate,
                    ShowProcessReceivedDate = ShowItemReceivedDate,
                    ShowProcessDocumentCount = ShowItemDocumentCount,
                    ShowProcessItemCount = ShowItemItemCount,
                    ShowProcessPercentage = ShowItemPercentage,
                    ShowProcessStatus = ShowItemStatus,
                    ShowProcessLabel = ShowItemLabel,
                    ShowProcessSubtitle = ShowItemSubtitle,
                    ShowProcessThumbnail = ShowItemThumbnail,
                    ShowProcessTitle = ShowItemTitle,
                    FormDisplaySettings = FormDisplaySettings,
                };
            }
        }
    }

    /// <summary>
    /// Carries the optional subcategory handed to the preview delegate; a null subcategory is also
    /// what Default produces.
    /// </summary>
    public struct ProcessDisplaySettingsOptions
    {
        /// <summary>
        /// The constructor is private, so callers go through From or Default. A
        /// default(ProcessDisplaySettingsOptions) still gives a null Subcategory, the same result
        /// as Default().
        /// </summary>
        private ProcessDisplaySettingsOptions(ISubcategory? subcategory)
        {
            // The only place Subcategory is assigned, so the value cannot change after
            // construction.
            Subcategory = subcategory;
        }

        /// <summary>
        /// Null means the preview is requested without a subcategory.
        /// </summary>
        public ISubcategory? Subcategory { get; }

        /// <summary>
        /// Used by the view model's constructor when no options are passed.
        /// </summary>
        public static ProcessDisplaySettingsOptions Default()
        {
            // Passes null explicitly, so it matches From() as well as From(null).
            return From(null);
        }

        /// <summary>
        /// The parameter defaults to null, so From() and Default() give the same result.
        /// </summary>
        public static ProcessDisplaySettingsOptions From(ISubcategory? subcategory = null)
        {
            // Stores whatever subcategory it is given, null included, with no check.
            return new ProcessDisplaySettingsOptions(subcategory);
        }
    }
}
