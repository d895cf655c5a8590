/*
 * Lets a user choose which fields an issue summary shows, and shows a preview of the result. On
 * first activation it subscribes to the settings service and copies each emitted settings snapshot
 * into one private reactive mutable copy. It then binds a grouped list of toggle options whose
 * getters and setters read and write that copy. The same copy is passed to a delegate that builds
 * the preview view model. Saving turns the copy back into an IssueDisplaySettings, writes it
 * through the service, and then pops the navigation stack. IssueDisplaySettingsOptions carries an
 * optional subcategory that is passed on to the preview.
 */
using Business.Contract.Model.Category;
using Business.Contract.Service.Issue;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.Issue.Summary;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ApplicationService.Contract.Navigation;
using Presentation.Resources.i18n;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace Presentation.ViewModel.Settings.DisplaySettings {

    /// <summary>
    /// The generic argument of the base class is the preview's type. Options and PreviewViewModel
    /// are only assigned here through BindTo, once in OnFirstActivation and again each time the
    /// settings service emits.
    /// </summary>
    public class EditIssueDisplaySettingsViewModel : BaseEditDisplaySettingsViewModel<IssueSummaryViewModel> {

        /// <summary>
        /// Read on first activation to get the current settings, and written on save.
        /// </summary>
        readonly IIssueDisplaySettingsService _issueDisplaySettingsService;
        /// <summary>
        /// Used once, on first activation, to build the preview view model from the mutable copy.
        /// </summary>
        readonly IIssueDisplaySettingsViewModelDelegate _issueDisplaySettingsViewModelDelegate;
        /// <summary>
        /// Never null after construction; only its Subcategory is read, and only for the preview.
        /// </summary>
        readonly IssueDisplaySettingsOptions _options;

        /// <summary>
        /// Created once in the constructor and never replaced. Every option getter and setter, the
        /// preview delegate and SaveAsync all share this instance, so swapping it for a new object
        /// would cut the toggles off from both the preview and the saved result.
        /// </summary>
        readonly MutableIssueDisplaySettings _mutableIssueDisplaySettings;

        public EditIssueDisplaySettingsViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IIssueDisplaySettingsService issueDisplaySettingsService,
            IIssueDisplaySettingsViewModelDelegate issueDisplaySettingsViewModelDelegate,
            IssueDisplaySettingsOptions? options = null)
                : base(
                    logger,
                    schedulerProvider,
                    eventTracker,
                    errorTracker,
                    navigationService)
        {
            // Only these two dependencies are checked; options may be null because a default is
            // put in its place below.
            issueDisplaySettingsService.AssertNotNull(nameof(issueDisplaySettingsService));
            issueDisplaySettingsViewModelDelegate.AssertNotNull(nameof(issueDisplaySettingsViewModelDelegate));

            _issueDisplaySettingsService = issueDisplaySettingsService;
            _issueDisplaySettingsViewModelDelegate = issueDisplaySettingsViewModelDelegate;

            // When no options are given, the default holds a null Subcategory, which is then
            // passed to the preview delegate.
            _options = options ?? IssueDisplaySettingsOptions.Default();

            // Every flag starts as false, the default for bool, and stays so until the service's
            // first emission reaches InitFrom.
            _mutableIssueDisplaySettings = new MutableIssueDisplaySettings();
        }

        /// <summary>
        /// Order matters: the settings subscription is made before the preview request, but the
        /// preview gets the mutable copy at once, so it may see all flags false until the first
        /// settings arrive.
        /// </summary>
        protected override void OnFirstActivation() {
            // Calls the base first so any setup it does runs before the bindings below.
            base.OnFirstActivation();

            _issueDisplaySettingsService
                .ObserveIssueDisplaySettings()
                .Subscribe(settings => {
                    // Overwrites all fourteen flags with the emitted snapshot, so if the service
                    // emits again while the screen is open, unsaved toggles are replaced by the
                    // stored values.
                    _mutableIssueDisplaySettings.InitFrom(settings);

                    // Builds a new option list for each emission and binds it to Options. Return
                    // emits that single list and completes, and ObserveOn makes the assignment
                    // happen on the main thread scheduler. No option keeps its own state: each
                    // reads and writes the shared mutable copy through closures, and every one has
                    // canBeModified set to true.
                    Observable
                        .Return<List<IGrouping<string, DisplaySettingsOptionViewModel>>>(new List<IGrouping<string, DisplaySettingsOptionViewModel>> {
                            new Grouping<string, DisplaySettingsOptionViewModel> {
                                // Three groups keyed by localized titles, holding 5, 2 and 7
                                // options. That is 14 options, one for each flag on the mutable
                                // copy. A flag with no entry here could not be toggled, even
                                // though it would still be saved.
                                Key = Strings.DisplaySettingsIssueDisplaySettingsBasicInfoOptionGroupTitle,
                                Values = new List<DisplaySettingsOptionViewModel> {
                                    new DisplaySettingsOptionViewModel(
                                        Strings.DisplaySettingsIssueDisplaySettingsClientIdOptionTitle,
                                        isEnabledGetter: () => _mutableIssueDisplaySettings.ShowItemClientId,
                                        isEnabledSetter: v => _mutableIssueDisplaySettings.ShowItemClientId = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        Strings.DisplaySettingsIssueDisplaySettingsTitleOptionTitle,
                                        isEnabledGetter: () => _mutableIssueDisplaySettings.ShowItemTitle,
                                        isEnabledSetter: v => _mutableIssueDisplaySettings.ShowItemTitle = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        Strings.DisplaySettingsIssueDisplaySettingsSubtitleOptionTitle,
                                        isEnabledGetter: () => _mutableIssueDisplaySettings.ShowItemSubtitle,
                                        isEnabledSetter: v => _mutableIssueDisplaySettings.ShowItemSubtitle = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        Strings.DisplaySettingsIssueDisplaySettingsThumbnailOptionTitle,
                                        isEnabledGetter: () => _mutableIssueDisplaySettings.ShowItemThumbnail,
                                        isEnabledSetter: v => _mutableIssueDisplaySettings.ShowItemThumbnail = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        Strings.DisplaySettingsIssueDisplaySettingsLabelOptionTitle,
                                        isEnabledGetter: () => _mutableIssueDisplaySettings.ShowItemLabel,
                                        isEnabledSetter: v => _mutableIssueDisplaySettings.ShowItemLabel = v,
                                        canBeModified: true)
                                }
                            },
                            new Grouping<string, DisplaySettingsOptionViewModel> {
                                Key = Strings.DisplaySettingsIssueDisplaySettingsLinksOptionGroupTitle,
                                Values = new List<DisplaySettingsOptionViewModel> {
                                    new DisplaySettingsOptionViewModel(
                                        Strings.DisplaySettingsIssueDisplaySettingsLinkedItemsOptionTitle,
                                        isEnabledGetter: () => _mutableIssueDisplaySettings.ShowItemItemCount,
                                        isEnabledSetter: v => _mutableIssueDisplaySettings.ShowItemItemCount = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        Strings.DisplaySettingsIssueDisplaySettingsLinkedDocumentsOptionTitle,
                                        isEnabledGetter: () => _mutableIssueDisplaySettings.ShowItemDocumentCount,
                                        isEnabledSetter: v => _mutableIssueDisplaySettings.ShowItemDocumentCount = v,
                                        canBeModified: true)
                                }
                            },
                            new Grouping<string, DisplaySettingsOptionViewModel> {
                                Key = Strings.DisplaySettingsIssueDisplaySettingsAdditionalInfoOptionGroupTitle,
                                Values = new List<DisplaySettingsOptionViewModel> {
                                    new DisplaySettingsOptionViewModel(
                                        Strings.DisplaySettingsIssueDisplaySettingsStatusOptionTitle,
                                        isEnabledGetter: () => _mutableIssueDisplaySettings.ShowItemStatus,
                                        isEnabledSetter: v => _mutableIssueDisplaySettings.ShowItemStatus = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        Strings.DisplaySettingsIssueDisplaySettingsPercentageOptionTitle,
                                        isEnabledGetter: () => _mutableIssueDisplaySettings.ShowItemPercentage,
                                        isEnabledSetter: v => _mutableIssueDisplaySettings.ShowItemPercentage = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        Strings.DisplaySettingsIssueDisplaySettingsCreatedByOptionTitle,
                                        isEnabledGetter: () => _mutableIssueDisplaySettings.ShowItemCreatedBy,
                                        isEnabledSetter: v => _mutableIssueDisplaySettings.ShowItemCreatedBy = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        Strings.DisplaySettingsIssueDisplaySettingsCreatedDateOptionTitle,
                                        isEnabledGetter: () => _mutableIssueDisplaySettings.ShowItemCreatedDate,
                                        isEnabledSetter: v => _mutableIssueDisplaySettings.ShowItemCreatedDate = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        Strings.DisplaySettingsIssueDisplaySettingsReceivedDateOptionTitle,
                                        isEnabledGetter: () => _mutableIssueDisplaySettings.ShowItemReceivedDate,
                                        isEnabledSetter: v => _mutableIssueDisplaySettings.ShowItemReceivedDate = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        Strings.DisplaySettingsIssueDisplaySettingsDrawingOptionTitle,
                                        isEnabledGetter: () => _mutableIssueDisplaySettings.ShowDrawingTitle,
                                        isEnabledSetter: v => _mutableIssueDisplaySettings.ShowDrawingTitle = v,
                                        canBeModified: true),
                                    new DisplaySettingsOptionViewModel(
                                        Strings.DisplaySettingsIssueDisplaySettingsLocationOptionTitle,
                                        isEnabledGetter: () => _mutableIssueDisplaySettings.ShowLocationTitle,
                                        isEnabledSetter: v => _mutableIssueDisplaySettings.ShowLocationTitle = v,
                                        canBeModified: true)
                                }
                            }
                        })
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .BindTo<List<IGrouping<string, DisplaySettingsOptionViewModel>>, EditIssueDisplaySettingsViewModel, IEnumerable<IGrouping<string, DisplaySettingsOptionViewModel>>>(this, t => t.Options);
                });

            // The delegate gets the live mutable object, not a snapshot, so the preview holds the
            // same instance that the toggles change. The task becomes an observable whose result
            // is bound to PreviewViewModel on the main thread. This request is made once, not on
            // each settings emission.
            _issueDisplaySettingsViewModelDelegate
                .GetPreviewViewModelAsync(_mutableIssueDisplaySettings, _options.Subcategory)
                .ToObservable()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.PreviewViewModel);
        }

        /// <summary>
        /// Writes a fresh snapshot of the current toggles, and only after that write completes pops
        /// this screen. If SetIssueDisplaySettingsAsync throws, the navigation step is never
        /// reached and the screen stays open.
        /// </summary>
        protected override async Task SaveAsync() {
            await _issueDisplaySettingsService.SetIssueDisplaySettingsAsync(_mutableIssueDisplaySettings.ToIssueDisplaySettings());
            await NavigationService.PopNavigationStackAsync(false);
        }

        /// <summary>
        /// The [Reactive] attribute from ReactiveUI.Fody makes each property raise change
        /// notifications from ReactiveObject when it is set. Implementing IIssueDisplaySettings
        /// lets this object be passed to the preview delegate in place of a stored settings object.
        /// Its properties use Item in their names where IssueDisplaySettings uses Issue; the two
        /// methods below map between them.
        /// </summary>
        class MutableIssueDisplaySettings : ReactiveObject, IIssueDisplaySettings {
            [Reactive]
            public bool ShowDrawingTitle { get; set; }

            [Reactive]
            public bool ShowLocationTitle { get; set; }

            [Reactive]
            public bool ShowItemClientId { get; set; }

            [Reactive]
            public bool ShowItemStatus { get; set; }

            [Reactive]
            public bool ShowItemCreatedBy { get; set; }

            [Reactive]
            public bool ShowItemCreatedDate { get; set; }

            [Reactive]
            public bool ShowItemReceivedDate { get; set; }

            [Reactive]
            public bool ShowItemPercentage { get; set; }

            [Reactive]
            public bool ShowItemTitle { get; set; }

            [Reactive]
            public bool ShowItemSubtitle { get; set; }

            [Reactive]
            public bool ShowItemThumbnail { get; set; }

            [Reactive]
            public bool ShowItemLabel { get; set; }

            [Reactive]
            public bool ShowItemItemCount { get; set; }

            [Reactive]
            public bool ShowItemDocumentCount { get; set; }

            /// <summary>
            /// Copies each of the fourteen stored values onto the matching property. For example,
            /// settings.ShowIssueTitle set to true makes ShowItemTitle true, so the title option's
            /// getter then returns true. The drawing and location flags keep the same names on both
            /// sides.
            /// </summary>
            public void InitFrom(IssueDisplaySettings settings) {
                ShowDrawingTitle = settings.ShowDrawingTitle;
                ShowLocationTitle = settings.ShowLocationTitle;
                ShowItemClientId = settings.ShowIssueClientId;
                ShowItemStatus = settings.ShowIssueStatus;
                ShowItemCreatedBy = settings.ShowIssueCreatedBy;
                ShowItemCreatedDate = settings.ShowIssueCreatedDate;
                ShowItemReceivedDate = settings.ShowIssueReceivedDate;
                ShowItemPercentage = settings.ShowIssuePercentage;
                ShowItemTitle = settings.ShowIssueTitle;
                ShowItemSubtitle = settings.ShowIssueSubtitle;
                ShowItemThumbnail = settings.ShowIssueThumbnail;
                ShowItemLabel = settings.ShowIssueLabel;
                ShowItemItemCount = settings.ShowIssueItemCount;
                ShowItemDocumentCount = settings.ShowIssueDocumentCount;
            }

            /// <summary>
            /// The inverse of InitFrom. It returns a new object on each call, so toggles changed
            /// after saving do not alter the snapshot already handed to the service. InitFrom
            /// followed by this call gives back the same values for all fourteen flags.
            /// </summary>
            public IssueDisplaySettings ToIssueDisplaySettings() {
                return new IssueDisplaySettings {
                    ShowDrawingTitle = ShowDrawingTitle,
                    ShowLocationTitle = ShowLocationTitle,
                    ShowIssueClientId = ShowItemClientId,
                    ShowIssueStatus = ShowItemStatus,
                    ShowIssueCreatedBy = ShowItemCreatedBy,
                    ShowIssueCreatedDate = ShowItemCreatedDate,
                    ShowIssueReceivedDate = ShowItemReceivedDate,
                    ShowIssuePercentage = ShowItemPercentage,
                    ShowIssueTitle = ShowItemTitle,
                    ShowIssueSubtitle = ShowItemSubtitle,
                    ShowIssueThumbnail = ShowItemThumbnail,
                    ShowIssueLabel = ShowItemLabel,
                    ShowIssueItemCount = ShowItemItemCount,
                    ShowIssueDocumentCount = ShowItemDocumentCount,
                };
            }
        }
    }

    /// <summary>
    /// The constructor is private, so callers build values through Default or From. An
    /// uninitialised default value of the struct also has a null Subcategory, which is the same as
    /// Default.
    /// </summary>
    public struct IssueDisplaySettingsOptions {
        IssueDisplaySettingsOptions(ISubcategory? subcategory) {
            Subcategory = subcategory;
        }

        /// <summary>
        /// Passed unchanged to the preview delegate; null means no subcategory was given.
        /// </summary>
        public ISubcategory? Subcategory { get; }

        /// <summary>
        /// Gives the same value as From with no argument, so Subcategory is null.
        /// </summary>
        public static IssueDisplaySettingsOptions Default() => From();

        /// <summary>
        /// The only way outside this struct to set a Subcategory; omitting the argument gives the
        /// default options.
        /// </summary>
        public static IssueDisplaySettingsOptions From(ISubcategory? subcategory = null)
            => new IssueDisplaySettingsOptions(subcategory);
    }
}
