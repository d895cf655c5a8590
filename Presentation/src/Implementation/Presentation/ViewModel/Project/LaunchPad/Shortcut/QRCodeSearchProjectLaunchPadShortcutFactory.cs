/*
 * Supplies a launch pad shortcut that runs the inherited item and location search and fills in its
 * two QR-specific steps. One step reads a location reference from a barcode scan limited to
 * two-dimensional formats. The other searches items through the QR code search service. The base
 * class receives the shared event tracking, navigation, dialog, snackbar and plan viewer services,
 * while this class stores only the scanning and search services it needs itself.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Threading.Tasks;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.EventTracking;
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
    /// <summary>
    /// QR code variant of the item and location search shortcut; always shown, unlike the NFC one.
    /// </summary>
    public class QRCodeSearchProjectLaunchPadShortcutFactory : BaseItemAndLocationSearchProjectLaunchPadShortcutFactory
    {
        private readonly IQRCodeSearchService _qrCodeSearchService;
        private readonly IBarcodeScanningService _barCodeScanningService;

        public QRCodeSearchProjectLaunchPadShortcutFactory(IEventTracker eventTracker, INavigationService navigationService, Func<string, IFontBasedIcon, ReactiveCommand<Unit, Unit>, ShortcutItemViewModel> shortcutItemViewModelFactory, ILogger logger, IDialogService dialogService, ISnackbarMessageService snackbarMessageService, ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory, IPlanViewerLocationResolver planViewerLocationResolver, IPlanViewerRedirectionService planViewerRedirectionService, IQRCodeSearchService qrCodeSearchService, IBarcodeScanningService barCodeScanningService) : base(eventTracker, navigationService, shortcutItemViewModelFactory, logger, dialogService, snackbarMessageService, snackbarMessageConfigurationFactory, planViewerLocationResolver, planViewerRedirectionService)
        {
            // Both services are asserted non-null before being stored, as the base class is given
            // its own dependencies.
            qrCodeSearchService.AssertNotNull(nameof(qrCodeSearchService));
            barCodeScanningService.AssertNotNull(nameof(barCodeScanningService));
            _qrCodeSearchService = qrCodeSearchService;
            _barCodeScanningService = barCodeScanningService;
        }

        /// <summary>
        /// The user, project and suspension signal are ignored, so the shortcut is the same for
        /// every project. Its command runs SearchItemAndLocationAsync again on each execution.
        /// </summary>
        public override IObservable<IEnumerable<ShortcutItemViewModel>> CreateObservableShortcuts(IUser user, IProject project, IObservable<bool> observationCanBeSuspended = null)
        {
            return CreateStaticShortcut(Strings.ProjectLaunchPadShortcutItemQRCodeSearchTitle, IcoFontHelper.FromCode("icofont-qr-code", true), ReactiveCommand.CreateFromTask(SearchItemAndLocationAsync));
        }

        /// <summary>
        /// This overrides the base hook for obtaining a location reference, and the task yields the
        /// scanned code's content as a string.
        /// </summary>
        protected override Task<string> GetLocationReferenceAsync()
        {
            // Scanning is restricted to the QR code format so other barcode types are not read as
            // location references.
            return _barCodeScanningService.ScanBarcodeAsync(new BarcodeScanningConfiguration.Builder { BarcodeFormat = BarcodeFormat.TwoDimensions }.Build());
        }

        /// <summary>
        /// The user event is recorded before the search starts, so it is tracked even when the
        /// search does not complete.
        /// </summary>
        protected override Task SearchItemAsync()
        {
            EventTracker.UserEvent("Search item using a QRCode");
            return _qrCodeSearchService.SearchItemsUsingQRCodeAsync();
        }
    }
}
