/*
 * Lets an issue editor fill fields from a scanned NFC tag by plugging NFC-specific pieces into the
 * inherited mapping flow of BaseIssueMappingDelegate. IsNFCTagMappingEnabled reports whether the
 * device supports NFC and the issue template has any NFC tag capture template.
 * ScanAndMapValueAsync hands off to the inherited GetAndMapValueAsync, which this class feeds
 * through its overrides: GetValueAsync reads one tag, GetDataExtractorsAsync builds one extractor
 * per NFC template, and CreateDataInputInfo describes the scan.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.Media.NFC;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Issue;
using Business.Contract.Model.ExternalDataCapture;
using Business.Contract.Service.ExternalDataCapture;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Extractor;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Formatter;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter;
using Presentation.ViewModel.Picker;
using Business.Contract.Model.Common.Field.History.MetaData;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit
{
    public class IssueNFCTagMappingDelegate : BaseIssueMappingDelegate<INFCTag>, IIssueNFCTagMappingDelegate
    {
        private readonly INFCScanningService _nfcScanningService;
        private readonly IFormatter<INFCTagPayload> _nfcTagFormatter;
        /// <summary>
        /// Builds the extractor that turns a tag into key/value pairs according to one capture
        /// template; it is invoked once per matching template in GetDataExtractorsAsync.
        /// </summary>
        private readonly Func<IExternalDataCaptureTemplate, IDataExtractor<INFCTag, IDictionary<string, string>>> _dataExtractorFactory;

        public IssueNFCTagMappingDelegate(ILogger logger,
                                          INavigationService navigationService,
                                          ISnackbarMessageService snackbarMessageService,
                                          ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
                                          IExternalDataCaptureService<IIssueTemplate> externalDataCaptureService,
                                          IIssueFieldValueSetterResolver issueFieldValueSetterResolver,
                                          Func<ReadOnlyObservableCollection<ExtractorOption<INFCTag>>, PickerViewModel.PickerOptions?, PickerViewModel<ExtractorOption<INFCTag>>> dataExtractorPickerViewModelFactory,
                                          INFCScanningService nfcScanningService,
                                          IFormatter<INFCTagPayload> nfcTagFormatter,
                                          Func<IExternalDataCaptureTemplate, IDataExtractor<INFCTag, IDictionary<string, string>>> dataExtractorFactory)
            : base(logger, navigationService, snackbarMessageService, snackbarMessageConfigurationFactory, externalDataCaptureService, issueFieldValueSetterResolver, dataExtractorPickerViewModelFactory)
        {
            nfcScanningService.AssertNotNull(nameof(nfcScanningService));
            nfcTagFormatter.AssertNotNull(nameof(nfcTagFormatter));
            dataExtractorFactory.AssertNotNull(nameof(dataExtractorFactory));

            _nfcScanningService = nfcScanningService;
            _nfcTagFormatter = nfcTagFormatter;
            _dataExtractorFactory = dataExtractorFactory;
        }

        /// <summary>
        /// These three localized strings are the NFC wording the base class uses for its no-data
        /// warning, its field-could-not-be-set warning and the extractor picker title.
        /// </summary>
        protected override string NoDataExtractedLocalizedMessage
            => Strings.IssueEditNFCTagScanningValueNoDataExtracted;

        protected override string FieldValueCouldNotBeSetLocalizedMessage
            => Strings.IssueEditNFCTagScanningValueCouldNotBeSetWarningMessage;

        protected override string MappingPickerLocalizedTitle
            => Strings.IssueEditNFCTagScanningMappingPickerTitle;

        public IObservable<bool> IsNFCTagMappingEnabled(IIssueTemplate issueTemplate)
        {
            // On a device without NFC support this emits a single false and completes without
            // querying any templates.
            if (!_nfcScanningService.IsSupported)
            {
                return Observable.Return(false);
            }
            // Defer postpones the template query until subscription, so each subscriber triggers a
            // fresh query. StartWith(false) emits false at once, so a bound control stays disabled
            // until the query finishes. For example, templates with source types QRCode and NFCTag
            // yield false and then true.
            return Observable.Defer(() => ExternalDataCaptureService.GetExternalDataCaptureTemplatesForAsync(issueTemplate).ToObservable()
                                                                                                    .Select(m => m.Any(a => a.SourceType == SourceType.NFCTag))
                                                                                                    .StartWith(false));
        }

        /// <summary>
        /// This explicit interface implementation is reachable only through an
        /// IIssueNFCTagMappingDelegate reference and simply runs the inherited scan-and-map flow.
        /// </summary>
        Task<IEnumerable<BaseIssueEditFieldViewModel>> IIssueNFCTagMappingDelegate.ScanAndMapValueAsync(IIssueTemplate issueTemplate,
                                                                                   IEnumerable<BaseIssueEditFieldViewModel> issueFields)
            => GetAndMapValueAsync(issueTemplate, issueFields);

        /// <summary>
        /// The history metadata keeps the tag identifier plus the payload rendered by the injected
        /// formatter.
        /// </summary>
        protected override DataInputInfo CreateDataInputInfo(INFCTag value)
            => DataInputInfo.FromNFCTagScanning(value.Identifier, _nfcTagFormatter.Format(value?.Payload));

        /// <summary>
        /// Filters the issue template's capture templates to NFC ones and pairs each with a new
        /// extractor. Select is lazy, so the factory runs again every time the result is
        /// enumerated; with no NFC templates the sequence is empty.
        /// </summary>
        protected override async Task<IEnumerable<(IExternalDataCaptureTemplate, IDataExtractor<INFCTag, IDictionary<string, string>>)>> GetDataExtractorsAsync(IIssueTemplate issueTemplate)
            => (await ExternalDataCaptureService.GetExternalDataCaptureTemplatesForAsync(issueTemplate))
                .Where(m => m.SourceType == SourceType.NFCTag)
                .Select(d => (d, _dataExtractorFactory(d)));

        protected override async Task<INFCTag?> GetValueAsync()
        {
            // Take(1) ends the read after the first tag. FirstOrDefaultAsync then yields null if
            // the scan sequence completes without any tag, which the nullable cast makes possible.
            var nfcTag = (INFCTag?)await _nfcScanningService.ReadNFCTags(new NFCScanningConfiguration.Builder
            {
                Message = Observable.Return(Strings.NFCScannerInputMethodHelperMessage)
            }.Build()).Take(1).FirstOrDefaultAsync();

            // A missing tag is surfaced as a TaskCanceledException, so callers treat it as a
            // cancelled scan rather than as a value to map.
            if (nfcTag == null)
            {
                Logger.Info("No Tag found");
                throw new TaskCanceledException();
            }
            return nfcTag;
        }
    }
}
