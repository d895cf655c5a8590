/*
 * Reads a raw value from a subclass-supplied source, chooses one data extractor for it, and writes
 * the extracted strings into the matching form fields. Subclasses supply the value, the candidate
 * extractors for a form, the data input info and three localized messages, while
 * GetAndMapValueAsync drives the whole flow. Selection prefers perfect matches, falls back to
 * partial matches, and shows a modal picker when more than one candidate remains. Extracted keys
 * are field version references resolved against the given fields, and each editable field is
 * written through a value setter resolved from its template. The method returns only the fields
 * whose value was actually changed.
 */
using Autofac;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.ExternalDataCapture;
using Business.Contract.Model.Form;
using Business.Contract.Service.ExternalDataCapture;
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.ViewModel.Picker;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Extractor;
using ReactiveUI;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Newtonsoft.Json;

namespace Presentation.Implementation.Presentation.ViewModel.FormViewer
{
    public abstract class BaseFormMappingDelegate<TRawValue>
    {
        protected ILogger Logger => _logger;

        protected IExternalDataCaptureService<IFormTemplate> ExternalDataCaptureService => _externalDataCaptureService;

        private readonly ILogger _logger;
        private readonly INavigationService _navigationService;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        private readonly IExternalDataCaptureService<IFormTemplate> _externalDataCaptureService;
        private readonly IFormFieldValueSetterResolver _formFieldValueSetterResolver;
        /// <summary>
        /// Builds the modal picker from the candidate options and a titled picker configuration; it
        /// is called only when more than one extractor qualifies.
        /// </summary>
        private readonly Func<ReadOnlyObservableCollection<ExtractorOption<TRawValue>>, PickerViewModel.PickerOptions?, PickerViewModel<ExtractorOption<TRawValue>>> _dataExtractorPickerViewModelFactory;

        protected abstract string NoDataExtractedLocalizedMessage { get; }
        protected abstract string FieldValueCouldNotBeSetLocalizedMessage { get; }
        protected abstract string MappingPickerLocalizedTitle { get; }

        /// <summary>
        /// Each of the seven dependencies is checked with AssertNotNull before it is stored.
        /// </summary>
        public BaseFormMappingDelegate(ILogger logger, INavigationService navigationService, ISnackbarMessageService snackbarMessageService, ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory, IExternalDataCaptureService<IFormTemplate> externalDataCaptureService, IFormFieldValueSetterResolver formFieldValueSetterResolver, Func<ReadOnlyObservableCollection<ExtractorOption<TRawValue>>, PickerViewModel.PickerOptions?, PickerViewModel<ExtractorOption<TRawValue>>> dataExtractorPickerViewModelFactory)
        {
            logger.AssertNotNull(nameof(logger));
            navigationService.AssertNotNull(nameof(navigationService));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            externalDataCaptureService.AssertNotNull(nameof(externalDataCaptureService));
            formFieldValueSetterResolver.AssertNotNull(nameof(formFieldValueSetterResolver));
            dataExtractorPickerViewModelFactory.AssertNotNull(nameof(dataExtractorPickerViewModelFactory));

            _logger = logger;
            _navigationService = navigationService;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _externalDataCaptureService = externalDataCaptureService;
            _formFieldValueSetterResolver = formFieldValueSetterResolver;
            _dataExtractorPickerViewModelFactory = dataExtractorPickerViewModelFactory;
        }

        /// <summary>
        /// Throwing OperationCanceledException here aborts mapping quietly: GetAndMapValueAsync
        /// returns an empty result without looking up extractors or showing any message.
        /// </summary>
        protected abstract Task<TRawValue> GetValueAsync();
        /// <summary>
        /// Each pair joins the template that supplies the picker's Id and Text with the extractor
        /// that turns the raw value into a dictionary keyed by field version reference.
        /// </summary>
        protected abstract Task<IEnumerable<(IExternalDataCaptureTemplate, IDataExtractor<TRawValue, IDictionary<string, string>>)>> GetDataExtractorsAsync(IForm form);
        /// <summary>
        /// Called once per mapping, only after extraction produced at least one value, and the
        /// result is shared by every field write.
        /// </summary>
        protected abstract DataInputInfo CreateDataInputInfo(TRawValue value);

        protected async Task<IEnumerable<FormFieldWrapper>> GetAndMapValueAsync(IForm form, IEnumerable<FormFieldWrapper> formFields)
        {
            form.AssertNotNull(nameof(form));
            formFields.AssertNotNull(nameof(formFields));

            // Declared outside the try so the value is still in scope after the cancellation
            // check.
            var value = default(TRawValue);

            try
            {
                value = await GetValueAsync();
            }
            catch (OperationCanceledException)
            {
                return Enumerable.Empty<FormFieldWrapper>();
            }

            // Materialized once because the list is filtered twice, first for perfect matches and
            // then for partial ones.
            var dataExtractorMatches = (await GetDataExtractorsAsync(form)).ToList();
            IDataExtractor<TRawValue, IDictionary<string, string>> selectedDataExtractor = null;

            // Perfect matches always win over partial ones. With one perfect and two partial
            // extractors, the perfect one is used and no picker is shown. With two perfect
            // extractors, the picker lists only those two.
            var dataExtractorTuplePerfectMatches = dataExtractorMatches.Where(m => m.Item2.IsPerfectMatch(value)).ToList();

            if (dataExtractorTuplePerfectMatches.Count == 0)
            {
                _logger.Info("No extractor is a perfect match for this value");

                // Partial matches are considered only when no extractor is a perfect match. If
                // none can extract, selectedDataExtractor stays null and mapping stops below.
                var dataExtractorTuplePartialMatches = dataExtractorMatches.Where(x => x.Item2.CanExtract(value)).ToList();

                if (dataExtractorTuplePartialMatches.Count == 1)
                {
                    _logger.Info("One partial extractor found");
                    selectedDataExtractor = dataExtractorTuplePartialMatches.First().Item2;
                }
                else if (dataExtractorTuplePartialMatches.Count > 1)
                {
                    var pickerViewModel = _dataExtractorPickerViewModelFactory?.Invoke(new ReadOnlyObservableCollection<ExtractorOption<TRawValue>>(new ObservableCollection<ExtractorOption<TRawValue>>(dataExtractorTuplePartialMatches.Select(x => ExtractorOption<TRawValue>.From(x)))), PickerViewModel.PickerOptions.From(MappingPickerLocalizedTitle));
                    // The task subscribes to the first picker action before the modal is
                    // presented, so an action raised while PresentModalAsync is awaited is still
                    // captured.
                    var fileTake = pickerViewModel.ActionObservable.FirstAsync().ToTask();

                    await _navigationService.PresentModalAsync(pickerViewModel);

                    var result = await fileTake;

                    // Any action other than Set leaves no extractor selected, which ends the
                    // mapping without writing anything.
                    if (result.Action == DataInputResultAction.Set)
                    {
                        selectedDataExtractor = result.Value.Option;
                    }
                }
            }
            else if (dataExtractorTuplePerfectMatches.Count == 1) selectedDataExtractor = dataExtractorTuplePerfectMatches.First().Item2;
            else
            {
                var pickerViewModel = _dataExtractorPickerViewModelFactory?.Invoke(
                    new ReadOnlyObservableCollection<ExtractorOption<TRawValue>>(new ObservableCollection<ExtractorOption<TRawValue>>(dataExtractorTuplePerfectMatches.Select(x => ExtractorOption<TRawValue>.From(x)))),
                    PickerViewModel.PickerOptions.From(MappingPickerLocalizedTitle));
                // Subscribes to the first action before presenting, for the same reason as in the
                // partial-match branch.
                var fileTake = pickerViewModel.ActionObservable.FirstAsync().ToTask();

                await _navigationService.PresentModalAsync(pickerViewModel);

                var result = await fileTake;

                if (result.Action == DataInputResultAction.Set)
                {
                    selectedDataExtractor = result.Value.Option;
                }
            }

            // Reached when no extractor qualified or when the user closed the picker without
            // choosing one.
            if (selectedDataExtractor == null)
            {
                _logger.Info("No matching extractor. Stopping mapping process...");
                return Enumerable.Empty<FormFieldWrapper>();
            }

            var extractedData = selectedDataExtractor.Extract(value);

            // Keys are each field template's VersionReference. ToDictionary throws if two fields
            // share one.
            var formFieldTemplatesByVersionReferenceLookup = formFields
                .ToDictionary(fft => fft.FormFieldTemplate.VersionReference);

            // Every key is validated before any field is written, so a bad key stops the mapping
            // with no field changed. For example, extracted keys "a" and "x" against fields that
            // only have "a" throw an exception listing x.
            var invalidKeys = extractedData.Keys
                .Where(fieldVersionReference => !formFieldTemplatesByVersionReferenceLookup.ContainsKey(fieldVersionReference))
                .ToList();

            if (invalidKeys.Count > 0)
            {
                throw new System.Exception($"The extractor extracted values with incorrect field version reference(s) [{string.Join(",", invalidKeys)}]");
            }

            // An empty extraction is not an error: a warning snackbar is shown and nothing is
            // returned.
            if (!extractedData.Any())
            {
                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateWarningSnackbarMessage(NoDataExtractedLocalizedMessage));
                return Enumerable.Empty<FormFieldWrapper>();
            }

            // The message is built inside a delegate, so serialization is left to the logger to
            // perform.
            _logger.LazyLog(LogLevel.Info, () => $"Mapped data: {JsonConvert.SerializeObject(extractedData)}");

            var hasEncounteredError = false;
            var dataInputInfo = CreateDataInputInfo(value);

            var modifiedFormFields = new List<FormFieldWrapper>();

            foreach (var formFieldVersionReference in extractedData.Keys)
            {
                var formFieldWrapper = formFieldTemplatesByVersionReferenceLookup[formFieldVersionReference];

                // Uses the field's current editability, taken as the first value it emits. A
                // non-editable field is skipped and is neither reported as an error nor returned.
                if (!(await formFieldWrapper.IsEditable.FirstAsync()))
                {
                    _logger.Info($"Will not set a value to a non editable {formFieldWrapper.FormFieldTemplate}");
                    continue;
                }

                try
                {
                    var formFieldTemplate = formFieldWrapper.FormFieldTemplate;

                   // The setter is resolved for string because extracted values are strings. Its
                   // boolean result decides whether the field counts as modified. The full field
                   // list is passed so the setter can see the other fields.
                   if (await _formFieldValueSetterResolver.GetFormFieldValueSetter<string>(formFieldTemplate).SetFieldValueAsync(form, formFieldWrapper, formFields, extractedData[formFieldVersionReference], dataInputInfo))
                    {
                        modifiedFormFields.Add(formFieldWrapper);
                    }
                }
                catch (System.Exception exception)
                {
                    // Failures are caught per field, so one bad value does not stop the remaining
                    // fields from being set.
                    _logger.Error(exception);
                    hasEncounteredError = true;
                }
            }

            if (hasEncounteredError)
            {
                // One warning is shown no matter how many fields failed. The fields that were set
                // successfully are still returned.
                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateWarningSnackbarMessage(FieldValueCouldNotBeSetLocalizedMessage));
            }

            // This list can be empty even after a successful extraction when every target field
            // was non-editable or its setter returned false.
            return modifiedFormFields;
        }

        /// <summary>
        /// Wraps a template and extractor pair as a picker option. Id and Text come from the
        /// template, while Option hands the chosen extractor back to GetAndMapValueAsync.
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
            /// Converts a pair from GetDataExtractorsAsync into an option, so candidate lists can
            /// be projected with Select.
            /// </summary>
            public static ExtractorOption<TV> From<TV>((IExternalDataCaptureTemplate, IDataExtractor<TV, IDictionary<string, string>>) x)
            {
                return new ExtractorOption<TV>(x.Item1, x.Item2);
            }
        }
    }
}
