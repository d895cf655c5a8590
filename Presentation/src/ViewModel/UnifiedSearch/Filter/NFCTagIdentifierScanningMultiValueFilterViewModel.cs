/*
 * Builds a filter from NFC tag identifiers that the user adds by scanning tags and removes one at
 * a time. A scan reads at most one tag, turns its identifier into a hex string and adds it unless
 * it is already listed; a cancelled scan adds nothing. The list is exposed only through a
 * read-only wrapper, so the two commands, ResetFilter and InitIdentifiers are the only ways it
 * changes. Once activated, each change of the list becomes a bare signal on the base class's
 * ValueChangedObserver.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Media.NFC;
using Business.Contract.Service.Search;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Extension;
using Presentation.Resources.i18n;
using ReactiveUI;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    public class NFCTagIdentifierScanningMultiValueFilterViewModel : FilterViewModel
    {
        private readonly INFCScanningService _nfcScanningService;
        /// <summary>
        /// The one mutable list; the read-only wrapper below views this same instance, so changes
        /// here show up there.
        /// </summary>
        private readonly ObservableCollection<String> _tagIdentifiers;
        private readonly ReadOnlyObservableCollection<String> _readOnlyTagIdentifiers;

        private readonly ReactiveCommand<Unit, Unit> _scanNFCTagCommand;
        private readonly ReactiveCommand<String, Unit> _deleteNFCTagCommand;

        public NFCTagIdentifierScanningMultiValueFilterViewModel(ILogger logger,
                                                                 ISchedulerProvider schedulerProvider,
                                                                 IEventTracker eventTracker,
                                                                 Presentation.Contract.ErrorTracking.IErrorTracker errorTracker,
                                                                 String name,
                                                                 IFontBasedIcon icon,
                                                                 INFCScanningService nfcScanningService) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
            nfcScanningService.AssertNotNull(nameof(nfcScanningService));
            _nfcScanningService = nfcScanningService;

            _tagIdentifiers = new ObservableCollection<String>();
            _readOnlyTagIdentifiers = new ReadOnlyObservableCollection<String>(_tagIdentifiers);

            // The command body runs the whole scan; any exception other than cancellation leaves
            // the body and goes into the command's error handling set up by HandleException.
            _scanNFCTagCommand = ReactiveCommand.CreateFromTask(async () =>
                                                {
                                                    EventTracker.UserEvent("Scanning NFC Tag");

                                                    try
                                                    {
                                                        // Take(1) ends the read after the first tag;
                                                        // FirstOrDefaultAsync yields null if the sequence
                                                        // completes without one, which the check below
                                                        // treats as nothing scanned.
                                                        var nfcTag = await _nfcScanningService.ReadNFCTags(
                                                                          new NFCScanningConfiguration.Builder
                                                                          {
                                                                              Message = Observable.Return(Strings.NFCScannerInputMethodHelperMessage)
                                                                          }.Build()).Take(1).FirstOrDefaultAsync();

                                                        // Only nfcTag is null-checked here, so a missing tag
                                                        // leaves identifier null rather than failing.
                                                        var identifier = nfcTag?.Identifier.ToHexString();

                                                        // Skipping identifiers already listed keeps the list
                                                        // free of duplicates for scans; for example scanning
                                                        // the same tag twice leaves one entry.
                                                        if ((nfcTag == null) || _tagIdentifiers.Contains(identifier))
                                                        {
                                                            return;
                                                        }

                                                        // The duplicate check runs where the await resumed,
                                                        // but the add goes through the provider's
                                                        // main-thread helper so the bound collection changes
                                                        // there.
                                                        SchedulerProvider.ExecuteOnMainThreadImmediatly(() => _tagIdentifiers.Add(identifier));
                                                    }
                                                    catch (OperationCanceledException)
                                                    {
                                                        // Nothing to do
                                                    }
                                                }).HandleException(this);
            // Remove drops the first equal entry and does nothing if the identifier is not listed;
            // unlike the scan, no thread switch is made here.
            _deleteNFCTagCommand = ReactiveCommand.Create<String>(identifier =>
                                                    {
                                                        EventTracker.UserEvent("Deleting nfcTag: " + identifier);
                                                        _tagIdentifiers.Remove(identifier);
                                                    }).HandleException(this);
        }

        public Boolean IsSupported => _nfcScanningService.IsSupported;
        public ReadOnlyObservableCollection<String> TagIdentifiers => _readOnlyTagIdentifiers;

        public ReactiveCommand<Unit, Unit> ScanNFCTagCommand => _scanNFCTagCommand;

        public ReactiveCommand<String, Unit> DeleteNFCTagCommand => _deleteNFCTagCommand;

        /// <summary>
        /// Clear signals through the subscription when activated, so subscribers then see two
        /// signals; otherwise this explicit one is the only signal.
        /// </summary>
        public override void ResetFilter()
        {
            _tagIdentifiers.Clear();
            ValueChangedObserver.OnNext(Unit.Default);
        }

        protected override void WhenActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Subscribes through the read-only wrapper, which forwards the inner list's changes,
            // so adds from scans, deletes and clears all arrive here.
            TagIdentifiers.ObserveCollectionChanges()
                          .Select(_ => Unit.Default)
                          .Subscribe(ValueChangedObserver)
                          .DisposeWith(disposables);
        }

        /// <summary>
        /// Replaces the listed identifiers with the given ones without the duplicate check the scan
        /// applies; a null sequence leaves the current list unchanged.
        /// </summary>
        internal void InitIdentifiers(IEnumerable<String> values)
        {
            if (values == null)
            {
                return;
            }

            // With an active subscription, both the clear and the added items raise change
            // signals; no explicit signal is sent.
            _tagIdentifiers.Clear();
            _tagIdentifiers.AddRange(values);
        }
    }
}
