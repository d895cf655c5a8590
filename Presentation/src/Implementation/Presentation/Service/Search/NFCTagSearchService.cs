/*
 * Runs an item search keyed on a scanned NFC tag. SearchItemsUsingNFCTagAsync asks the NFC
 * scanning service for one tag and turns its identifier bytes into hex strings in both byte
 * orders. It then passes three callbacks to the inherited SearchItems: two add a linked-entity
 * filter on NFC scanning history to the issue and process search builders, and the third seeds an
 * NFC identifier filter view model. Every other constructor dependency goes straight to
 * BaseItemSearchService.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Reactive.Linq;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.Message;
using Presentation.Resources.i18n;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Service.Search;
using Presentation.ViewModel.Finder;
using Presentation.ViewModel.UnifiedSearch.Filter;
using ApplicationService.Contract.Media.NFC;

namespace Presentation.Implementation.Presentation.Service.Search
{
    public class NFCTagSearchService : BaseItemSearchService, INFCTagSearchService
    {
        /// <summary>
        /// Source of both the IsSupported answer and the tag reads in SearchItemsUsingNFCTagAsync.
        /// </summary>
        private readonly INFCScanningService _nfcScanningService;

        public NFCTagSearchService(ILogger logger,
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
                                   INFCScanningService nfcScanningService)
            : base(logger, eventTracker, navigationService, toastMessageService, toastMessageConfigurationFactory, issueSearchService, issueSearchFilterBuilderFactory, processSearchService, processSearchFilterBuilderFactory, subcategoryPickerViewModelFactory, issueFinderViewModelFactory, processFinderViewModelFactory)
        {
            // Checks the scanner dependency before it is stored, because every member of this
            // class reads it.
            nfcScanningService.AssertNotNull(nameof(nfcScanningService));

            _nfcScanningService = nfcScanningService;
        }

        /// <summary>
        /// Delegates to the scanner, so callers can check this before starting a search.
        /// </summary>
        public bool IsSupported => _nfcScanningService.IsSupported;

        protected override string NoItemFoundLocalizedMessage => Strings.NFCTagSearchServiceNoItemFound;

        protected override string SubcategoryPickerLocalizedTitle => Strings.NFCTagSearchServiceSubcategoryPickerTitle;

        public async Task SearchItemsUsingNFCTagAsync()
        {
            // Observable.Return wraps the fixed prompt as a one-value observable for the
            // configuration's Message.
            var configuration = new NFCScanningConfiguration.Builder
            {
                Message = Observable.Return(Strings.NFCTagSearchServiceDescriptionMessage)
            }.Build();

            // Take(1) stops after the first tag. FirstOrDefaultAsync then yields that tag, or null
            // if the read sequence completes without emitting one.
            var nfcTag = await _nfcScanningService.ReadNFCTags(configuration)
                                                  .Take(1)
                                                  .FirstOrDefaultAsync();

            // Nothing was read, so no event is tracked and no search runs.
            if (nfcTag is null)
            {
                return;
            }

            // A tag without an identifier becomes an empty byte sequence, so the ToArray and
            // Reverse calls below never run on null.
            var tagIdentifierRaw = nfcTag.Identifier ?? Enumerable.Empty<byte>();
            var tagIdentifier = tagIdentifierRaw.ToArray().ToHexString();
            // The same bytes are encoded in the opposite order, so a stored identifier matches
            // whichever order it was recorded in. For bytes 04 A1 B2, the forward string encodes
            // 04 A1 B2 and this one encodes B2 A1 04.
            var tagIdentifierReversedByteOrder = tagIdentifierRaw.Reverse().ToArray().ToHexString();

            EventTracker.UserEvent($"Tag scanned 0x{tagIdentifier}");

            // The issue and process filters use the same predicate, accepting a linked NFC
            // scanning record whose identifier equals either hex string.
            await SearchItems(issueSearchFilterBuilder => issueSearchFilterBuilder.AddLinkedEntityAttributeFilter<IVirtualFieldHistoryNFCScanningInfo>(info => info.TagIndentifier == tagIdentifier || info.TagIndentifier == tagIdentifierReversedByteOrder),
                              processSearchFilterBuilder => processSearchFilterBuilder.AddLinkedEntityAttributeFilter<IVirtualFieldHistoryNFCScanningInfo>(info => info.TagIndentifier == tagIdentifier || info.TagIndentifier == tagIdentifierReversedByteOrder),
                              filters =>
                              {
                                  // Only the first filter of the NFC identifier type is touched.
                                  // If the list holds none, the callback does nothing.
                                  if (filters.FirstOrDefault(f => f is NFCTagIdentifierScanningMultiValueFilterViewModel) is NFCTagIdentifierScanningMultiValueFilterViewModel nfcTagIdentifierScanningMultiValueFilterViewModel)
                                  {
                                      // Only the forward-order identifier is given to the filter,
                                      // and the filter is then switched on.
                                      nfcTagIdentifierScanningMultiValueFilterViewModel.InitIdentifiers(new string[] { tagIdentifier });
                                      nfcTagIdentifierScanningMultiValueFilterViewModel.IsEnabled = true;
                                  }
                              });
        }
    }
}
