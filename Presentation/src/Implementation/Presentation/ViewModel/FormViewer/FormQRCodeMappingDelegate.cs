/*
 * Connects QR code scanning to the shared form-mapping flow of BaseFormMappingDelegate. It scans
 * one two-dimensional barcode as a string and supplies data extractors built from the form
 * template's external data capture templates whose source is QRCode. ScanAndMapValueAsync is
 * exposed only through IFormQRCodeMappingDelegate and hands off to the base GetAndMapValueAsync,
 * which these overrides feed with the scanned string, the extractors, the input info and the
 * QR-specific messages. Unlike the NFC delegate, there is no device-support check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.Media;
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
using Presentation.Resources.i18n;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.ViewModel.Picker;

namespace Presentation.Implementation.Presentation.ViewModel.FormViewer
{
    public class FormQRCodeMappingDelegate : BaseFormMappingDelegate<string>, IFormQRCodeMappingDelegate
    {
        private readonly IBarcodeScanningService _barcodeScanningService;
        /// <summary>
        /// Builds one extractor per QRCode template; it is invoked again every time the sequence
        /// from GetDataExtractorsAsync is enumerated.
        /// </summary>
        private readonly Func<IExternalDataCaptureTemplate, IDataExtractor<string, IDictionary<string, string>>> _dataExtractorFactory;

        public FormQRCodeMappingDelegate(
            ILogger logger,
            INavigationService navigationService,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            IExternalDataCaptureService<IFormTemplate> externalDataCaptureService,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            Func<ReadOnlyObservableCollection<ExtractorOption<string>>, PickerViewModel.PickerOptions?, PickerViewModel<ExtractorOption<string>>>
                dataExtractorPickerViewModelFactory,
            IBarcodeScanningService barcodeScanningService,
            Func<IExternalDataCaptureTemplate, IDataExtractor<string, IDictionary<string, string>>> dataExtractorFactory) :
            base(
                logger,
                navigationService,
                snackbarMessageService,
                snackbarMessageConfigurationFactory,
                externalDataCaptureService,
                formFieldValueSetterResolver,
                dataExtractorPickerViewModelFactory)
        {
            // Only the QR-specific dependencies are checked here; the shared ones are passed to
            // the base constructor.
            barcodeScanningService.AssertNotNull(nameof(barcodeScanningService));
            dataExtractorFactory.AssertNotNull(nameof(dataExtractorFactory));

            _barcodeScanningService = barcodeScanningService;
            _dataExtractorFactory = dataExtractorFactory;
        }

        protected override string NoDataExtractedLocalizedMessage => Strings.FormViewerQRCodeScanningValueNoDataExtracted;

        protected override string FieldValueCouldNotBeSetLocalizedMessage =>
            Strings.FormViewerQRCodeScanningValueCouldNotBeSetWarningMessage;

        protected override string MappingPickerLocalizedTitle => Strings.FormViewerQRCodeScanningMappingPickerTitle;

        public IObservable<bool> IsQRCodeMappingEnabled(IForm form)
        {
            // No capability check is made, so the template lookup always runs. StartWith(false)
            // emits false first, then the lookup reports whether any template has a QRCode source.
            // For example, a template list with one QRCode entry gives false then true.
            return Observable.Defer(() =>
                ExternalDataCaptureService.GetExternalDataCaptureTemplatesForAsync(form.FormTemplate)
                    .ToObservable()
                    .Select(m => m.Any(a => a.SourceType == SourceType.QRCode))
                    .StartWith(false));
        }

        /// <summary>
        /// Explicit implementation, so callers reach scanning only through the interface.
        /// </summary>
        Task<IEnumerable<FormFieldWrapper>> IFormQRCodeMappingDelegate.ScanAndMapValueAsync(IForm form,
            IEnumerable<FormFieldWrapper> formFields) => GetAndMapValueAsync(form, formFields);

        /// <summary>
        /// The raw scanned text itself becomes the recorded input info; no formatter is involved.
        /// </summary>
        protected override DataInputInfo CreateDataInputInfo(string value) => DataInputInfo.FromQRCodeScanning(value);

        /// <summary>
        /// Templates are filtered to a QRCode source and paired with a new extractor each. Because
        /// the Select is deferred, the factory is called at enumeration time.
        /// </summary>
        protected override async Task<IEnumerable<(IExternalDataCaptureTemplate, IDataExtractor<string, IDictionary<string, string>>)>>
            GetDataExtractorsAsync(IForm form) =>
            (await ExternalDataCaptureService.GetExternalDataCaptureTemplatesForAsync(form.FormTemplate))
            .Where(m => m.SourceType == SourceType.QRCode)
            .Select(d => (d, _dataExtractorFactory(d)));

        protected override async Task<string> GetValueAsync()
        {
            // TwoDimensions limits the scanner to 2D barcode formats, of which QR codes are one.
            var barcodeData = await _barcodeScanningService.ScanBarcodeAsync(new BarcodeScanningConfiguration.Builder
                {
                    BarcodeFormat = BarcodeFormat.TwoDimensions,
                }
                .Build());

            // Both null and empty results are treated as cancellation, signaled by throwing
            // TaskCanceledException so the mapping flow does not run on an empty string.
            if (string.IsNullOrEmpty(barcodeData))
            {
                Logger.Info("No QRCode data");
                throw new TaskCanceledException();
            }
            return barcodeData;
        }
    }
}
