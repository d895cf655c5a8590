/*
 * Reads NFC tags each time ScanNFCTagCommand executes, using a configuration built from the
 * expected tag types and a localized helper message, and keeps only the first tag. That tag goes
 * through the extractor, and an accepted value is pushed through the base class Observer, so Data
 * subscribers receive it paired with this input method. Whether the command can run depends on the
 * service's NFC support, read once while the object is built. A cancelled read ends quietly, while
 * other exceptions reach the command that is passed to HandleException with the error tracker.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using ApplicationService.Contract.Media.NFC;
using Common.Extension;
using Presentation.Contract.Extractor;
using Presentation.Contract.ErrorTracking;
using ReactiveUI;
using Presentation.Extension;
using TagType = ApplicationService.Contract.Media.NFC.TagType;
using Presentation.Resources.i18n;
using System.Windows.Input;
using Presentation.ViewModel.Common.InputMethod;

namespace Presentation.Implementation.Presentation.ViewModel.Common.InputMethod
{
    /// <summary>
    /// Reads one NFC tag and publishes the data extracted from it; the command is disabled on
    /// devices without NFC support.
    /// </summary>
    public class NFCTagScannerInputMethod<TData> : BaseInputMethod<TData>, INFCTagScannerInputMethod
    {
        private readonly IErrorTracker _errorTracker;

        private readonly INFCScanningService _nfcScanningService;

        private readonly IDataExtractor<INFCTag, TData> _nfcTagDataExtractor;
        private readonly IEnumerable<TagType> _expectedTagTypes;

        public NFCTagScannerInputMethod(
            IErrorTracker errorTracker,
            INFCScanningService nfcScanningService,
            IDataExtractor<INFCTag, TData> nfcTagDataExtractor,
            IEnumerable<TagType> expectedTagTypes = null,
            IObservable<bool> canExecuteObservable = null,
            string inputName = null) : base(inputName ?? nameof(NFCTagScannerInputMethod<TData>))
        {
            // The dependencies are checked before anything is stored, so a missing one fails
            // construction rather than the first read.
            errorTracker.AssertNotNull(nameof(errorTracker));
            nfcScanningService.AssertNotNull(nameof(nfcScanningService));
            nfcTagDataExtractor.AssertNotNull(nameof(nfcTagDataExtractor));

            _errorTracker = errorTracker;

            _nfcScanningService = nfcScanningService;
            _nfcTagDataExtractor = nfcTagDataExtractor;

            // Null is passed through unchanged in the scanning configuration.
            _expectedTagTypes = expectedTagTypes;

            // IsSupported is read only here, so a later change is not seen. When it is false, the
            // command gets a single false and any canExecuteObservable passed in is ignored. When
            // it is true and none is passed, the command gets a single true.
            ScanNFCTagCommand = ReactiveCommand
                .CreateFromTask(
                    async () =>
                    {
                        // The read configuration is rebuilt on every run, and its Message is an
                        // observable that emits the localized helper text once.
                        try
                        {
                            // Only the first tag is taken; if the read ends without a tag,
                            // FirstOrDefaultAsync yields null.
                            var tag = await _nfcScanningService
                               .ReadNFCTags(
                                    new NFCScanningConfiguration.Builder
                                    {
                                        ExpectedTagTypes = _expectedTagTypes,
                                        Message = Observable.Return(Strings.NFCScannerInputMethodHelperMessage),
                                    }.Build())
                                    .Take(1)
                               .FirstOrDefaultAsync();

                            // Reached when the read finishes without a tag; nothing is emitted.
                            if (tag == null)
                            {
                                return;
                            }

                            // A tag that was read but is refused by the extractor is also dropped,
                            // with no error reported.
                            if (!_nfcTagDataExtractor.CanExtract(tag))
                            {
                                return;
                            }

                            // Extract runs only after CanExtract accepted this same tag.
                            var data = _nfcTagDataExtractor.Extract(tag);

                            // The value is paired with this input method on Data, and only current
                            // subscribers receive it.
                            Observer.OnNext(data);
                        }
                        catch (OperationCanceledException) { }
                    },
                    _nfcScanningService.IsSupported
                        ? canExecuteObservable ?? Observable.Return(true)
                        : Observable.Return(false))
                .HandleException(_errorTracker);
        }

        public ICommand ScanNFCTagCommand { get; }
    }
}
