/*
 * Takes a raw value from a subclass, picks a data extractor that turns it into field version
 * references with string values, and writes those strings into the matching issue edit fields.
 * Subclasses supply the value, the candidate extractors for a template, the localized texts and
 * the data input info. The base class chooses the extractor, opening a modal picker when several
 * qualify, and writes each field through a resolved setter. The result is the fields whose setters
 * reported a change. Cancellation, no chosen extractor or an empty extraction give an empty
 * sequence, and per-field failures are logged and summed up in one warning snackbar.
 */
#nullable enable

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit
{
    using global::Business.Contract.Model.Common.Field.History.MetaData;
    using global::Business.Contract.Model.ExternalDataCapture;
    using global::Business.Contract.Model.Issue;
    using global::Business.Contract.Service.ExternalDataCapture;
    using global::Common.Contract.Logger;
    using global::Common.Extension;
    using global::Presentation.Contract.Extractor;
    using global::Presentation.Contract.Factory.ToastMessage;
    using global::Presentation.ViewModel.Issue.AddEdit.Field;
    using global::Presentation.ViewModel.Picker;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Reactive.Threading.Tasks;
    using System.Threading.Tasks;
    using global::Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter;
    using Newtonsoft.Json;
    using global::ApplicationService.Contract.DataInput;
    using global::ApplicationService.Contract.Message;
    using global::ApplicationService.Contract.Navigation;

    public abstract class BaseIssueMappingDelegate<TRawValue>
    {
        private readonly ILogger _logger;
        private readonly INavigationService _navigationService;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        private readonly IExternalDataCaptureService<IIssueTemplate> _externalDataCaptureService;
        private readonly IIssueFieldValueSetterResolver _issueFieldValueSetterResolver;
        /// <summary>
        /// Builds the picker view model from a read-only collection of extractor options plus
        /// picker options; GetAndMapValueAsync calls it in both branches that need the user to
        /// choose.
        /// </summary>
        private readonly Func<ReadOnlyObservableCollection<ExtractorOption<TRawValue>>, PickerViewModel.PickerOptions?, PickerViewModel<ExtractorOption<TRawValue>>> _dataExtractorPickerViewModelFactory;

        /// <summary>
        /// Wraps one template and extractor pair as a picker entry: Id and Text come from the
        /// template, while Option carries the extractor back out of the picker result once a choice
        /// is made.
        /// </summary>
        public class ExtractorOption<TValue> : BaseOptionViewModel
        {
            private readonly IExternalDataCaptureTemplate _externalDataCapture;
            private readonly IDataExtractor<TValue, IDictionary<string, string>> _dataExtractor;

            public ExtractorOption(IExternalDataCaptureTemplate externalDataCapture, IDataExtractor<TValue, IDictionary<string, string>> dataExtractor)
            {
                _externalDataCapture = externalDataCapture;
                _dataExtractor = dataExtractor;
            }

            public override string Id => _externalDataCapture.Id;

            public override string Text => _externalDataCapture.Title;

            internal IDataExtractor<TValue, IDictionary<string, string>> Option => _dataExtractor;

            /// <summary>
            /// Takes the pair as a tuple so it can be passed as a method group to Select over the
            /// tuples that GetDataExtractorsAsync returns.
            /// </summary>
            public static ExtractorOption<TV> From<TV>((IExternalDataCaptureTemplate, IDataExtractor<TV, IDictionary<string, string>>) x)
            {
                return new(x.Item1, x.Item2);
            }
        }

        protected abstract string NoDataExtractedLocalizedMessage { get; }
        protected abstract string FieldValueCouldNotBeSetLocalizedMessage { get; }
        protected abstract string MappingPickerLocalizedTitle { get; }

        protected ILogger Logger => _logger;
        protected IExternalDataCaptureService<IIssueTemplate> ExternalDataCaptureService => _externalDataCaptureService;

        /// <summary>
        /// An OperationCanceledException thrown here ends the mapping with an empty result and no
        /// message; any other exception propagates to the caller.
        /// </summary>
        protected abstract Task<TRawValue?> GetValueAsync();
        protected abstract Task<IEnumerable<(IExternalDataCaptureTemplate, IDataExtractor<TRawValue, IDictionary<string, string>>)>> GetDataExtractorsAsync(IIssueTemplate issueTemplate);
        /// <summary>
        /// Called once per mapping, after extraction succeeds, and the same instance is handed to
        /// every field setter call.
        /// </summary>
        protected abstract DataInputInfo CreateDataInputInfo(TRawValue value);

        public BaseIssueMappingDelegate(
            ILogger logger,
            INavigationService navigationService,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            IExternalDataCaptureService<IIssueTemplate> externalDataCaptureService,
            IIssueFieldValueSetterResolver issueFieldValueSetterResolver,
            Func<ReadOnlyObservableCollection<ExtractorOption<TRawValue>>, PickerViewModel.PickerOptions?, PickerViewModel<ExtractorOption<TRawValue>>> dataExtractorPickerViewModelFactory)
        {
            logger.AssertNotNull(nameof(logger));
            navigationService.AssertNotNull(nameof(navigationService));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            externalDataCaptureService.AssertNotNull(nameof(externalDataCaptureService));
            issueFieldValueSetterResolver.AssertNotNull(nameof(issueFieldValueSetterResolver));
            dataExtractorPickerViewModelFactory.AssertNotNull(nameof(dataExtractorPickerViewModelFactory));

            _logger = logger;
            _navigationService = navigationService;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _externalDataCaptureService = externalDataCaptureService;
            _issueFieldValueSetterResolver = issueFieldValueSetterResolver;
            _dataExtractorPickerViewModelFactory = dataExtractorPickerViewModelFactory;
        }

        protected async Task<IEnumerable<BaseIssueEditFieldViewModel>> GetAndMapValueAsync(IIssueTemplate issueTemplate, IEnumerable<BaseIssueEditFieldViewModel> issueFields)
        {
            issueTemplate.AssertNotNull(nameof(issueTemplate));
            issueFields.AssertNotNull(nameof(issueFields));

            TRawValue? value = default;
            try
            {
                value = await GetValueAsync();
            }
            catch (OperationCanceledException)
            {
                // Cancellation counts as the user giving up, so nothing is logged or shown.
                return Enumerable.Empty<BaseIssueEditFieldViewModel>();
            }

            var extractors = (await GetDataExtractorsAsync(issueTemplate)).ToList();

            IDataExtractor<TRawValue, IDictionary<string, string>>? matchingExtractor = null;

            // Perfect matches are preferred. With zero, the code falls back to CanExtract: one
            // partial match is used directly, several open the picker, and none leaves
            // matchingExtractor null. With one perfect match it is used directly; with two or more
            // the picker opens.
            var compatibleExtractors = extractors.Where(x => x.Item2.IsPerfectMatch(value)).ToList();
            if (compatibleExtractors.Count == 0)
            {
                _logger.Info("No extractor is a perfect match for this value");
                compatibleExtractors = extractors.Where(x => x.Item2.CanExtract(value)).ToList();
                if (compatibleExtractors.Count == 1)
                {
                    _logger.Info("One partial extractor found");
                    matchingExtractor = compatibleExtractors.First().Item2;
                }
                else if (compatibleExtractors.Count > 1)
                {
                    // The picker here lists only the partial matches found by CanExtract.
                    var pickerViewModel = _dataExtractorPickerViewModelFactory.Invoke(
                        new(new(compatibleExtractors.Select(ExtractorOption<TRawValue>.From))), 
                        PickerViewModel.PickerOptions.From(MappingPickerLocalizedTitle, null, null, false, true, true));

                    // ToTask subscribes before the modal is presented, so the first action the
                    // picker emits is captured even if it arrives while PresentModalAsync is still
                    // running.
                    var pickingTask = pickerViewModel.ActionObservable.FirstAsync().ToTask();

                    await _navigationService.PresentModalAsync(pickerViewModel, true);

                    var pickingResult = await pickingTask;
                    // Any action other than Set leaves matchingExtractor null, which stops the
                    // mapping below.
                    if (pickingResult.Action == DataInputResultAction.Set)
                    {
                        matchingExtractor = pickingResult.Value.Option;
                    }
                }
            }
            else if (compatibleExtractors.Count == 1)
            {
                matchingExtractor = compatibleExtractors.First().Item2;
            }
            else
            {
                // Re-filters extractors for perfect matches, which gives the same set already held
                // in compatibleExtractors on this branch.
                var pickerViewModel = _dataExtractorPickerViewModelFactory.Invoke(
                    new(new(extractors.Where(x => x.Item2.IsPerfectMatch(value)).Select(ExtractorOption<TRawValue>.From))), 
                    PickerViewModel.PickerOptions.From(MappingPickerLocalizedTitle, null, null, false, true, true));

                var pickingTask = pickerViewModel.ActionObservable.FirstAsync().ToTask();

                await _navigationService.PresentModalAsync(pickerViewModel,
                    true);

                var pickingResult = await pickingTask;
                if (pickingResult.Action == DataInputResultAction.Set)
                {
                    matchingExtractor = pickingResult.Value.Option;
                }
            }

            if (matchingExtractor == null)
            {
                _logger.Info("No matching extractor. Stopping mapping process...");
                return Enumerable.Empty<BaseIssueEditFieldViewModel>();
            }

            // Keys are expected to be field version references and values are the raw strings to
            // write.
            IDictionary<string, string> extractedData = matchingExtractor.Extract(value);

            // ToDictionary throws if two fields share a version reference, so each reference must
            // be unique within issueFields.
            var issueFieldTemplatesByVersionReferenceLookup = issueFields.ToDictionary(fft => fft.IssueFieldTemplate.VersionReference);

            var extractedDataIssueVersionReferences = extractedData.Keys.ToList();
            // Every key is checked before any field is written, so an unknown reference aborts the
            // whole mapping with an exception and leaves all fields untouched.
            var invalidIssueFieldTemplateVersionReferences = extractedDataIssueVersionReferences.Where(fieldVersionReference => !issueFieldTemplatesByVersionReferenceLookup.ContainsKey(fieldVersionReference)).ToList();

            if (invalidIssueFieldTemplateVersionReferences.Count > 0)
            {
                throw new Exception(
                    $"The extractor extracted values with incorrect field version reference(s) [{string.Join(",", invalidIssueFieldTemplateVersionReferences)}]");
            }

            // Runs after the reference check; an extractor that yields nothing leads to a warning
            // snackbar and an empty result.
            if (!extractedData.Any())
            {
                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateWarningSnackbarMessage(
                    NoDataExtractedLocalizedMessage));

                return Enumerable.Empty<BaseIssueEditFieldViewModel>();
            }

            // The extracted dictionary is logged as JSON, built inside a delegate handed to the
            // logger.
            _logger.LazyLog(LogLevel.Info, () => JsonConvert.SerializeObject(extractedData));

            var errorWhileSettingIssueFields = false;
            var dataInputInfo = CreateDataInputInfo(value);

            var modifiedFields = new List<BaseIssueEditFieldViewModel>();

            // Fields are visited in the dictionary's key order, and a failing field does not stop
            // the loop over the remaining keys.
            foreach (var fieldVersionReference in extractedData.Keys)
            {
                var issueFieldViewModel = issueFieldTemplatesByVersionReferenceLookup[fieldVersionReference];
                // Non-editable fields are skipped and only logged; they are not counted as errors
                // and do not trigger the warning.
                if (!issueFieldViewModel.IsEditable)
                {
                    _logger.Info($"Will not set a value to a non editable {issueFieldViewModel.IssueFieldTemplate}");
                    continue;
                }

                try
                {
                    // The setter is resolved per field for string input, so a resolution failure
                    // is caught and handled like a failed write.
                    var issueFieldValueSetter = _issueFieldValueSetterResolver.GetIssueFieldValueSetter<string>(issueFieldViewModel);
                    var fieldModified = await issueFieldValueSetter.SetFieldValueAsync(
                        issueFieldViewModel,
                        issueFields,
                        extractedData[fieldVersionReference],
                        dataInputInfo);

                    // Only fields whose setter reports a change are returned. Example: three keys,
                    // one non-editable, one throwing and one set gives one returned field and one
                    // warning.
                    if (fieldModified)
                    {
                        modifiedFields.Add(issueFieldViewModel);
                    }
                }
                catch (Exception exception)
                {
                    _logger.Error(exception);
                    errorWhileSettingIssueFields = true;
                }
            }

            // One warning is shown however many fields failed, and the fields that were modified
            // are still returned.
            if (errorWhileSettingIssueFields)
            {
                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateWarningSnackbarMessage(
                    FieldValueCouldNotBeSetLocalizedMessage));
            }

            return modifiedFields;
        }
    }
}
