/*
 * Runs an item search keyed on a scanned QR code. SearchItemsUsingQRCodeAsync opens the barcode
 * scanner restricted to two-dimensional formats, tracks the result, and stops on a null or empty
 * code. Otherwise it hashes the code and passes three callbacks to the inherited SearchItems. Two
 * callbacks filter issues and processes by linked scanning records of type QRCode with a matching
 * content hash, and the third seeds a barcode filter view model with the raw code.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Message;
using Presentation.Resources.i18n;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Service.Search;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Finder;
using Presentation.ViewModel.UnifiedSearch.Filter;

namespace Presentation.Implementation.Presentation.Service.Search
{
    public class QRCodeSearchService : BaseItemSearchService, IQRCodeSearchService
    {
        /// <summary>
        /// Opened once per call to SearchItemsUsingQRCodeAsync to obtain the code text.
        /// </summary>
        private readonly IBarcodeScanningService _barcodeScanningService;

        public QRCodeSearchService(ILogger logger,
                                   IEventTracker eventTracker,
                                   INavigationService navigationService,
                                   IToastMessageService toastMessageService,
                                   IToastMessageConfigurationFactory toastMessageConfigurationFactory,
                                   IIssueSearchService issueSearchService,
                                   Func<ISearchWithFieldFilterBuilder<IIssue>> issueSearchFilterBuilderFactory,
                                   IProcessSearchService processSearchService,
                                   Func<ISearchWithFieldFilterBuilder<IProcess>> processSearchFilterBuilderFactory,
                                   Func<ReadOnlyObservableCollection<global::Presentation.ViewModel.Picker.Category.SubcategoryPickerViewModel.SubcategoryWrapper>, global::Presentation.ViewModel.Picker.Category.SubcategoryPickerViewModel.SubcategoryPickerOptions?, global::Presentation.ViewModel.Picker.Category.SubcategoryPickerViewModel> subcategoryPickerViewModelFactory,
                                   Func<FinderOptions?, Action<IEnumerable<FilterViewModel>>, IssueFinderViewModel> issueFinderViewModelFactory,
                                   Func<FinderOptions?, Action<IEnumerable<FilterViewModel>>, ProcessFinderViewModel> processFinderViewModelFactory,
                                   IBarcodeScanningService barcodeScanningService)
            : base(logger, eventTracker, navigationService, toastMessageService, toastMessageConfigurationFactory, issueSearchService, issueSearchFilterBuilderFactory, processSearchService, processSearchFilterBuilderFactory, subcategoryPickerViewModelFactory, issueFinderViewModelFactory, processFinderViewModelFactory)
        {
            // Checks the scanner dependency before it is stored for use by the search method.
            barcodeScanningService.AssertNotNull(nameof(barcodeScanningService));

            _barcodeScanningService = barcodeScanningService;
        }

        /// <summary>
        /// Supplies the QR-specific localized text behind the inherited no-item-found message.
        /// </summary>
        protected override string NoItemFoundLocalizedMessage => Strings.QRCodeSearchServiceNoItemFound;

        protected override string SubcategoryPickerLocalizedTitle => Strings.QRCodeSearchServiceSubcategoryPickerTitle;
        
        public async Task SearchItemsUsingQRCodeAsync()
        {
            // Restricts scanning to the two-dimensional barcode format and shows the localized
            // instruction message.
            var configuration = new BarcodeScanningConfiguration.Builder { BarcodeFormat = BarcodeFormat.TwoDimensions, Message = Strings.QRCodeSearchServiceDescriptionMessage }.Build();
            var code = await _barcodeScanningService.ScanBarcodeAsync(configuration);

            // The event is tracked before the empty check, so a cancelled or empty scan is still
            // recorded.
            EventTracker.UserEvent($"QRCode scanned {code}");

            // A null or empty code ends the search with no filters built.
            if (string.IsNullOrEmpty(code))
            {
                return;
            }

            var scanningType = ScanningType.QRCode;
            // Scanning records are matched on a hash of the content rather than the raw text. The
            // same code string always yields the same hash, so repeat scans of one QR code find
            // the same records.
            var contentHash = code.ComputeSha256Hash();

            // Both builders get the same predicate. A record matches only if its scanning type is
            // QRCode and its content hash equals the hash above, so a barcode of another type with
            // the same text does not match.
            await SearchItems(issueSearchFilterBuilder => issueSearchFilterBuilder.AddLinkedEntityAttributeFilter<IVirtualFieldHistoryScanningInfo>(info => info.ScanningType == scanningType && info.ScanningContentHash == contentHash),
                              processSearchFilterBuilder => processSearchFilterBuilder.AddLinkedEntityAttributeFilter<IVirtualFieldHistoryScanningInfo>(info => info.ScanningType == scanningType && info.ScanningContentHash == contentHash),
                              filters => 
                              { 
                                  // Picks the first barcode scanning filter, if any. The filter is
                                  // given the raw code rather than its hash, and is then enabled.
                                  if (filters.FirstOrDefault(f => f is BarcodeScanningMultiValueFilterViewModel) is BarcodeScanningMultiValueFilterViewModel barcodeScanningMultiValueFilterViewModel)
                                  {
                                      barcodeScanningMultiValueFilterViewModel.InitValues(new string[] { code });
                                      barcodeScanningMultiValueFilterViewModel.IsEnabled = true;
                                  }
                              });
        }
    }
}
