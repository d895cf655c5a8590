/*
 * Lets an issue editor fill fields from a scanned QR code by supplying QR-specific pieces to the
 * inherited mapping flow of BaseIssueMappingDelegate. IsQRCodeMappingEnabled reports whether the
 * issue template has any QR code capture template. ScanAndMapValueAsync starts the inherited
 * GetAndMapValueAsync. That flow draws on GetValueAsync for the scanned text, on
 * GetDataExtractorsAsync for one extractor per QR template, and on CreateDataInputInfo to describe
 * the input.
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
using Business.Contract.Model.Issue;
using Business.Contract.Model.ExternalDataCapture;
using Business.Contract.Service.ExternalDataCapture;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Extractor;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter;
using Presentation.ViewModel.Picker;
using Business.Contract.Model.Common.Field.History.MetaData;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit
{
    public class IssueQRCodeMappingDelegate : BaseIssueMappingDelegate<string>, IIssueQRCodeMappingDelegate
    {
        private readonly IBarcodeScanningService _barcodeScanningService;
        /// <summary>
        /// Creates the extractor that splits the scanned text into key/value pairs as one capture
        /// template defines; it is called once per QR template in GetDataExtractorsAsync.
        /// </summary>
        private readonly Func<IExternalDataCaptureTemplate, IDataExtractor<string, IDictionary<string, string>>> _dataExtractorFactory;

        public IssueQRCodeMappingDelegate(ILogger logger,
                                          INavigationService navigationService,
                                          ISnackbarMessageService snackbarMessageService,
                                          ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
                                          IExternalDataCaptureService<IIssueTemplate> externalDataCaptureService,
                                          IIssueFieldValueSetterResolver issueFieldValueSetterResolver,
                                          Func<ReadOnlyObservableCollection<ExtractorOption<string>>, PickerViewModel.PickerOptions?, PickerViewModel<ExtractorOption<string>>> dataExtractorPickerViewModelFactory,
                                          IBarcodeScanningService barcodeScanningService,
                                          Func<IExternalDataCaptureTemplate, IDataExtractor<string, IDictionary<string, string>>> dataExtractorFactory)
            : base(logger, navigationService, snackbarMessageService, snackbarMessageConfigurationFactory, externalDataCaptureService, issueFieldValueSetterResolver, dataExtractorPickerViewModelFactory)
        {
            barcodeScanningService.AssertNotNull(nameof(barcodeScanningService));
            dataExtractorFactory.AssertNotNull(nameof(dataExtractorFactory));

            _barcodeScanningService = barcodeScanningService;
            _dataExtractorFactory = dataExtractorFactory;
        }

        /// <summary>
        /// These three localized strings give the base class its QR-code wording for the no-data
        /// warning, the field-could-not-be-set warning and the extractor picker title.
        /// </summary>
        protected override string NoDataExtractedLocalizedMessage
            => Strings.IssueEditQRCodeScanningValueNoDataExtracted;

        protected override string FieldValueCouldNotBeSetLocalizedMessage
            => Strings.IssueEditQRCodeScanningValueCouldNotBeSetWarningMessage;

        protected override string MappingPickerLocalizedTitle
            => Strings.IssueEditQRCodeScanningMappingPickerTitle;

        /// <summary>
        /// Unlike the NFC variant, there is no device capability check here; the answer depends
        /// only on the templates. Defer runs the query once per subscription, and StartWith(false)
        /// emits false before the result. For example, a single QRCode template yields false and
        /// then true.
        /// </summary>
        public IObservable<bool> IsQRCodeMappingEnabled(IIssueTemplate issueTemplate)
            => Observable.Defer(() => ExternalDataCaptureService.GetExternalDataCaptureTemplatesForAsync(issueTemplate).ToObservable()
                                                                                   .Select(m => m.Any(a => a.SourceType == SourceType.QRCode))
                                                                                   .StartWith(false));

        /// <summary>
        /// This explicit interface implementation is callable only through an
        /// IIssueQRCodeMappingDelegate reference and forwards to the inherited flow.
        /// </summary>
        Task<IEnumerable<BaseIssueEditFieldViewModel>> IIssueQRCodeMappingDelegate.ScanAndMapValueAsync(IIssueTemplate issueTemplate,
                                                                                   IEnumerable<BaseIssueEditFieldViewModel> issueFields)
            => GetAndMapValueAsync(issueTemplate, issueFields);

        /// <summary>
        /// The raw scanned string is recorded unchanged as the input's history metadata.
        /// </summary>
        protected override DataInputInfo CreateDataInputInfo(string value)
            => DataInputInfo.FromQRCodeScanning(value);

        /// <summary>
        /// Only capture templates whose source type is QRCode are kept, each paired with a freshly
        /// built extractor. The Select is lazy, so re-enumerating the result calls the factory
        /// again.
        /// </summary>
        protected override async Task<IEnumerable<(IExternalDataCaptureTemplate, IDataExtractor<string, IDictionary<string, string>>)>> GetDataExtractorsAsync(IIssueTemplate issueTemplate)
            => (await ExternalDataCaptureService.GetExternalDataCaptureTemplatesForAsync(issueTemplate))
                .Where(m => m.SourceType == SourceType.QRCode)
                .Select(d => (d, _dataExtractorFactory(d)));

        protected override async Task<string?> GetValueAsync()
        {
            // The scanner is restricted to two-dimensional barcode formats.
            var qrCodeData = await _barcodeScanningService.ScanBarcodeAsync(new BarcodeScanningConfiguration.Builder
            {
                BarcodeFormat = BarcodeFormat.TwoDimensions
            }.Build());

            // Both null and empty scan results are treated as a cancelled scan via
            // TaskCanceledException, so the mapping flow never receives an empty string.
            if (string.IsNullOrEmpty(qrCodeData))
            {
                Logger.Info("No QRCode data");
                throw new TaskCanceledException();
            }

            return qrCodeData;
        }
    }
}
