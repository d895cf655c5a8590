/*
 * Connects NFC tag scanning to the shared form-mapping flow of BaseFormMappingDelegate. It reads a
 * single tag, turns it into data input info, and supplies data extractors built from the form
 * template's external data capture templates whose source is an NFC tag. The explicit
 * ScanAndMapValueAsync hands off to the base GetAndMapValueAsync, and the overrides here provide
 * that flow with the tag, the extractors, the input info and the NFC-specific localized messages.
 * IsNFCTagMappingEnabled lets the caller decide whether to offer NFC mapping for a given form.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.Media.NFC;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.ExternalDataCapture;
using Business.Contract.Model.Form;
using Business.Contract.Service.ExternalDataCapture;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Extractor;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Formatter;
using Presentation.Resources.i18n;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.ViewModel.Picker;

namespace Presentation.Implementation.Presentation.ViewModel.FormViewer
{
    public class FormNFCTagMappingDelegate : BaseFormMappingDelegate<INFCTag>, IFormNFCTagMappingDelegate
    {
        private readonly INFCScanningService _nfcScanningService;
        private readonly IFormatter<INFCTagPayload> _nfcTagFormatter;
        /// <summary>
        /// Builds one extractor per NFC template; it is invoked again every time the sequence from
        /// GetDataExtractorsAsync is enumerated.
        /// </summary>
        private readonly Func<IExternalDataCaptureTemplate, IDataExtractor<INFCTag, IDictionary<string, string>>> _dataExtractorFactory;

        public FormNFCTagMappingDelegate(
            ILogger logger,
            INavigationService navigationService,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            IExternalDataCaptureService<IFormTemplate> externalDataCaptureService,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            Func<ReadOnlyObservableCollection<ExtractorOption<INFCTag>>, PickerViewModel.PickerOptions?,
                PickerViewModel<ExtractorOption<INFCTag>>> dataExtractorPickerViewModelFactory,
            INFCScanningService nfcScanningService,
            IFormatter<INFCTagPayload> nfcTagFormatter,
            Func<IExternalDataCaptureTemplate, IDataExtractor<INFCTag, IDictionary<string, string>>> dataExtractorFactory) :
            base(
                logger,
                navigationService,
                snackbarMessageService,
                snackbarMessageConfigurationFactory,
                externalDataCaptureService,
                formFieldValueSetterResolver,
                dataExtractorPickerViewModelFactory)
        {
            // Only the NFC-specific dependencies are checked here; the shared ones are passed
            // straight to the base constructor.
            nfcScanningService.AssertNotNull(nameof(nfcScanningService));
            nfcTagFormatter.AssertNotNull(nameof(nfcTagFormatter));
            dataExtractorFactory.AssertNotNull(nameof(dataExtractorFactory));

            _nfcScanningService = nfcScanningService;
            _nfcTagFormatter = nfcTagFormatter;
            _dataExtractorFactory = dataExtractorFactory;
        }

        protected override string NoDataExtractedLocalizedMessage => Strings.FormViewerNFCTagScanningValueNoDataExtracted;

        protected override string FieldValueCouldNotBeSetLocalizedMessage =>
            Strings.FormViewerNFCTagScanningValueCouldNotBeSetWarningMessage;

        protected override string MappingPickerLocalizedTitle => Strings.FormViewerNFCTagScanningMappingPickerTitle;

        public IObservable<bool> IsNFCTagMappingEnabled(IForm form)
        {
            // When the device cannot scan NFC, a single false is emitted and the template lookup
            // is skipped entirely.
            if (!_nfcScanningService.IsSupported)
            {
                return Observable.Return(false);
            }
            // Defer re-runs the template lookup for each subscriber. StartWith(false) emits false
            // immediately, so a bound control starts disabled until the lookup answers. For
            // example, templates of sources QRCode and NFCTag yield false then true, while
            // templates with no NFCTag source yield false twice.
            return Observable.Defer(() =>
                ExternalDataCaptureService.GetExternalDataCaptureTemplatesForAsync(form.FormTemplate)
                    .ToObservable()
                    .Select(m => m.Any(a => a.SourceType == SourceType.NFCTag))
                    .StartWith(false));
        }

        /// <summary>
        /// Explicit implementation, so scanning is reachable only through
        /// IFormNFCTagMappingDelegate and goes through the base mapping flow.
        /// </summary>
        Task<IEnumerable<FormFieldWrapper>> IFormNFCTagMappingDelegate.ScanAndMapValueAsync(IForm form,
            IEnumerable<FormFieldWrapper> formFields) => GetAndMapValueAsync(form, formFields);

        protected override DataInputInfo CreateDataInputInfo(INFCTag value)
        {
            // The formatted payload text is recorded alongside the tag identifier in the input
            // info.
            var info = _nfcTagFormatter.Format(value?.Payload);
            return DataInputInfo.FromNFCTagScanning(value.Identifier, info);
        }

        /// <summary>
        /// Only templates with an NFCTag source are kept, and each is paired with its own
        /// extractor. Because Select is deferred, the factory runs when the result is enumerated,
        /// not when the task completes.
        /// </summary>
        protected override async Task<IEnumerable<(IExternalDataCaptureTemplate, IDataExtractor<INFCTag, IDictionary<string, string>>)>>
            GetDataExtractorsAsync(IForm form) =>
            (await ExternalDataCaptureService.GetExternalDataCaptureTemplatesForAsync(form.FormTemplate))
            .Where(m => m.SourceType == SourceType.NFCTag)
            .Select(d => (d, _dataExtractorFactory(d)));

        protected override async Task<INFCTag> GetValueAsync()
        {
            // The helper message is wrapped in a one-value observable as the scanning
            // configuration expects. Take(1) ends the read after the first tag, and
            // FirstOrDefaultAsync yields null if the stream completes without one.
            var tag =
                await _nfcScanningService.ReadNFCTags(new NFCScanningConfiguration.Builder
                    {
                        Message = Observable.Return(Strings.NFCScannerInputMethodHelperMessage),
                    }.Build())
                    .Take(1)
                    .FirstOrDefaultAsync();

            // No tag is reported as a TaskCanceledException rather than a null value, so callers
            // treat it as cancellation instead of mapping nothing.
            if (tag == null)
            {
                Logger.Info("No Tag found");
                throw new TaskCanceledException();
            }
            return tag;
        }
    }
}
