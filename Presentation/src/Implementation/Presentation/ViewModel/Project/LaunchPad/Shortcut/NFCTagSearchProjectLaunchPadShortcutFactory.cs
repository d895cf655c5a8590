/*
 * Provides the NFC search shortcut for the launch pad and the NFC-specific steps used by the
 * inherited item-and-location search. The shortcut appears only when the NFC tag search service
 * reports support, and its command runs SearchItemAndLocationAsync from the base class. The
 * overrides either hand item search to the NFC tag search service or scan a single tag and turn it
 * into a location reference string.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Media.NFC;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Extractor;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Icon;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Contract.Service.Search;
using Presentation.Icon;
using Presentation.Resources.i18n;
using Presentation.ViewModel.PlanViewer;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Shortcut
{
    public class NFCTagSearchProjectLaunchPadShortcutFactory : BaseItemAndLocationSearchProjectLaunchPadShortcutFactory
    {
        private readonly INFCTagSearchService _nfcTagSearchService;
        private readonly INFCScanningService _nfcScanningService;
        private readonly IDataExtractor<INFCTag, string> _nfcTagDataExtractor;
        /// <summary>
        /// Optional filter; null is passed as-is into the scanning configuration.
        /// </summary>
        private readonly IEnumerable<TagType> _expectedTagTypes;

        public NFCTagSearchProjectLaunchPadShortcutFactory(IEventTracker eventTracker, INavigationService navigationService, Func<string, IFontBasedIcon, ReactiveCommand<Unit, Unit>, ShortcutItemViewModel> shortcutItemViewModelFactory, ILogger logger, IDialogService dialogService, ISnackbarMessageService snackbarMessageService, ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory, IPlanViewerLocationResolver planViewerLocationResolver, IPlanViewerRedirectionService planViewerRedirectionService, INFCTagSearchService nfcTagSearchService, INFCScanningService nfcScanningService, IDataExtractor<INFCTag, string> nfcTagDataExtractor, IEnumerable<TagType> expectedTagTypes = null) : base(eventTracker, navigationService, shortcutItemViewModelFactory, logger, dialogService, snackbarMessageService, snackbarMessageConfigurationFactory, planViewerLocationResolver, planViewerRedirectionService)
        {
            nfcTagSearchService.AssertNotNull(nameof(nfcTagSearchService));
            nfcScanningService.AssertNotNull(nameof(nfcScanningService));
            nfcTagDataExtractor.AssertNotNull(nameof(nfcTagDataExtractor));
            _nfcTagSearchService = nfcTagSearchService;
            _nfcScanningService = nfcScanningService;
            _nfcTagDataExtractor = nfcTagDataExtractor;
            _expectedTagTypes = expectedTagTypes;
        }

        public override IObservable<IEnumerable<ShortcutItemViewModel>> CreateObservableShortcuts(IUser user, IProject project, IObservable<bool> observationCanBeSuspended = null)
        {
            // When NFC is unsupported, the launch pad gets an empty shortcut stream instead of a
            // disabled shortcut.
            if (!_nfcTagSearchService.IsSupported)
            {
                return CreateNoItemObservable();
            }
            return CreateStaticShortcut(Strings.ProjectLaunchPadShortcutItemNFCTagSearchTitle, MaterialDesignIconsHelper.FromCode("mdi-nfc-variant"), ReactiveCommand.CreateFromTask(SearchItemAndLocationAsync));
        }

        /// <summary>
        /// The event is tracked, then the service task is returned without awaiting, so its
        /// failures reach the caller directly.
        /// </summary>
        protected override Task SearchItemAsync()
        {
            EventTracker.UserEvent("Search using a NFCTag");
            return _nfcTagSearchService.SearchItemsUsingNFCTagAsync();
        }

        protected override async Task<string> GetLocationReferenceAsync()
        {
            // Take(1) stops the scan after the first tag. FirstOrDefaultAsync yields null if the
            // scan stream completes without producing a tag.
            var nfcTag = await _nfcScanningService.ReadNFCTags(
                    new NFCScanningConfiguration.Builder
                    {
                        ExpectedTagTypes = _expectedTagTypes,
                        Message = Observable.Return(Strings.NFCScannerInputMethodHelperMessage)
                    }.Build())
                .Take(1)
                .FirstOrDefaultAsync();
            // A scan with no tag is reported as a cancellation rather than as an empty reference.
            if (nfcTag == null)
            {
                throw new TaskCanceledException();
            }
            // A tag the extractor cannot read gives an empty string, not an exception.
            return _nfcTagDataExtractor.CanExtract(nfcTag) ? _nfcTagDataExtractor.Extract(nfcTag) : string.Empty;
        }
    }
}
