/*
 * Keeps a form's computed fields in sync with a spreadsheet computation template.
 * SetupFieldComputation loads the template in the background and copies the spreadsheet and its
 * presets to temp files. It then filters and throttles computation triggers, runs ComputeAsync
 * under a timeout, and reports each outcome to an optional observer. ComputeAsync loads a fresh
 * workbook and merges preset worksheets. It writes the current field values into input cells while
 * calculation is suspended, then reads output cells back. The typed value setters write those
 * values through one setter session, which is committed once at the end of each run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using ApplicationService.Contract.File;
using Business.Contract.Extension.Model.Form;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.ComputedField;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Resource;
using Business.Contract.Service.ComputedField;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Provider;
using Presentation.Extension.Context;
using Presentation.Extension.Entity.Form;
using Presentation.Resources.i18n;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using TalreRen.Spreadsheet.Contract;

namespace Presentation.Implementation.Presentation.ViewModel.FormViewer
{
    /// <summary>
    /// All per-form state (temp files, subjects, subscriptions) lives inside SetupFieldComputation
    /// closures, so one instance can serve several forms at once.
    /// </summary>
    public class FormViewerComputationDelegate : IFormViewerComputationDelegate
    {
        /// <summary>
        /// Receives per-cell warnings and errors, so a single bad cell or assignment never aborts a
        /// whole computation run.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Only used for failures that the user should be told about: template initialization
        /// errors and failed or timed-out runs.
        /// </summary>
        private readonly IErrorTracker _errorTracker;
        /// <summary>
        /// Supplies ItemFieldComputationTimeout, which bounds each ComputeAsync run.
        /// </summary>
        private readonly IConstantProvider _constantProvider;
        /// <summary>
        /// Turns the template spreadsheet and each preset stream into temp files, because workbooks
        /// are loaded from file paths.
        /// </summary>
        private readonly IFileService _fileService;
        private readonly IFormStatusService _formStatusService;
        private readonly IFormFieldService _formFieldService;
        private readonly IFormFieldTemplateHelper _formFieldTemplateHelper;
        private readonly IComputedFieldService _computedFieldService;
        /// <summary>
        /// Loads the main workbook fresh from its temp file on every run, so cell values written in
        /// one run never leak into the next.
        /// </summary>
        private readonly IWorkbookFactory _workbookFactory;
        /// <summary>
        /// Resolves a typed value setter per output field template, keyed by the cell value type
        /// read from the workbook.
        /// </summary>
        private readonly IFormFieldValueSetterResolver _formFieldValueSetterResolver;
        /// <summary>
        /// Called once per ComputeAsync run, so all output assignments of that run share a single
        /// session and a single commit.
        /// </summary>
        private readonly Func<IFormFieldValueSetterSession> _formFieldValueSetterSessionFactory;

        public FormViewerComputationDelegate(ILogger logger, IErrorTracker errorTracker, IConstantProvider constantProvider, IFileService fileService,
            IFormStatusService formStatusService, IFormFieldService formFieldService, IFormFieldTemplateHelper formFieldTemplateHelper, IComputedFieldService computedFieldService,
            IWorkbookFactory workbookFactory, IFormFieldValueSetterResolver formFieldValueSetterResolver, Func<IFormFieldValueSetterSession> formFieldValueSetterSessionFactory)
        {
            // Every dependency is asserted up front, so later code dereferences the fields without
            // null checks.
            logger.AssertNotNull(nameof(logger));
            errorTracker.AssertNotNull(nameof(errorTracker));
            constantProvider.AssertNotNull(nameof(constantProvider));
            fileService.AssertNotNull(nameof(fileService));
            formStatusService.AssertNotNull(nameof(formStatusService));
            formFieldService.AssertNotNull(nameof(formFieldService));
            formFieldTemplateHelper.AssertNotNull(nameof(formFieldTemplateHelper));
            computedFieldService.AssertNotNull(nameof(computedFieldService));
            workbookFactory.AssertNotNull(nameof(workbookFactory));
            formFieldValueSetterResolver.AssertNotNull(nameof(formFieldValueSetterResolver));
            formFieldValueSetterSessionFactory.AssertNotNull(nameof(formFieldValueSetterSessionFactory));

            _logger = logger;
            _errorTracker = errorTracker;
            _constantProvider = constantProvider;
            _fileService = fileService;
            _formStatusService = formStatusService;
            _formFieldService = formFieldService;
            _formFieldTemplateHelper = formFieldTemplateHelper;
            _computedFieldService = computedFieldService;
            _workbookFactory = workbookFactory;
            _formFieldValueSetterResolver = formFieldValueSetterResolver;
            _formFieldValueSetterSessionFactory = formFieldValueSetterSessionFactory;
        }

        /// <summary>
        /// Returns at once, before any setup has run; template loading, temp file creation and the
        /// trigger subscription continue on a thread pool task. Resources created later are added
        /// to the same composite, so disposing the returned handle releases both the subscriptions
        /// and the temp files. Results reach resultObserver from background threads. A null Trigger
        /// on a result means the outcome came from initialization or the editability check, not
        /// from a specific trigger.
        /// </summary>
        public IDisposable SetupFieldComputation(IForm form, IObservable<bool> isFormEditable, IObservable<bool> suspendComputation, IObservable<IComputationTrigger> triggerComputation, IObserver<ComputationExecutionResult> resultObserver = null)
        {
            CompositeDisposable disposables = new CompositeDisposable();

            // Subscribed synchronously, before the background setup starts, so suspension requests
            // sent while the template is still loading are already seen by the trigger filter.
            BehaviorSubject<bool> suspendComputationBehaviorSubject = new BehaviorSubject<bool>(false);
            suspendComputation.Subscribe(suspendComputationBehaviorSubject).DisposeWith(disposables);

            // The task is deliberately discarded; every failure inside it is caught below and
            // reported through the error tracker and resultObserver rather than surfacing as a
            // task exception.
            _ = Task.Run(async () =>
              {
                  try
                  {
                      // A missing template or an empty spreadsheet ends setup with a single
                      // NoComputation result, and no trigger subscription is ever created.
                      IComputationTemplate computationTemplate = await _computedFieldService.GetComputationTemplateAsync(form.FormTemplate);
                      if (computationTemplate == null)
                      {
                          _logger.Debug($"No computation template for form template {form.FormTemplate.ToLogString()}");
                          resultObserver?.OnNext(new ComputationExecutionResult(null, ExecutionStatus.NoComputation));
                          return;
                      }

                      if (computationTemplate.Spreadsheet == null || computationTemplate.Spreadsheet.Length == 0)
                      {
                          _logger.Debug($"No computation spreadsheet defined for form template {form.FormTemplate.ToLogString()}");
                          resultObserver?.OnNext(new ComputationExecutionResult(null, ExecutionStatus.NoComputation));
                          return;
                      }

                      IEnumerable<IFormFieldTemplate> fieldTemplates = await _formFieldService.GetFormFieldTemplatesAsync(form.FormTemplate);
                      // ToDictionary throws on a duplicate VersionReference; the outer catch turns
                      // that into a ComputationFailure result.
                      var fieldTemplateVersionReferenceMapping = fieldTemplates.ToDictionary(t => t.VersionReference, t => t);

                      // The temp file is created once here and reused by every later computation;
                      // each run reloads the workbook from this path.
                      ITempFile computationWorkbookTempFile = (await _fileService.CreateTempFileFromStreamAsync(computationTemplate.Spreadsheet)).DisposeWith(disposables);
                      // Presets are loaded and copied in parallel. Each resource stream is closed
                      // once its copy exists, and each temp file is registered with the composite.
                      // Any single failure fails the whole setup.
                      ITempFile[] presetWorkbookTempFiles = await Task.WhenAll(computationTemplate.SpreadsheetPresets.Select(async p =>
                      {
                          using (Stream s = await p.Value.LoadResourceAsync())
                          {
                              return (await _fileService.CreateTempFileFromStreamAsync(s, () => $"Preset_{p.Id}_{Guid.NewGuid()}")).DisposeWith(disposables);
                          }
                      }));

                      // Captured by the trigger filter and set around each run, so triggers
                      // arriving while a run is in progress are dropped instead of queued.
                      bool computationInProgress = false;

                      // Starts at false, so until isFormEditable first emits, every trigger is
                      // answered with NoComputation.
                      BehaviorSubject<bool> isFormEditableBehaviorSubject = new BehaviorSubject<bool>(false);
                      isFormEditable.Subscribe(isFormEditableBehaviorSubject).DisposeWith(disposables);

                      // Order matters: the Where drops triggers while running or suspended before
                      // throttling. Throttle then keeps only the last trigger after 50 ms of
                      // quiet. Synchronize serializes delivery into the async handler up to its
                      // first await.
                      triggerComputation
                          .Where(a => !computationInProgress && !suspendComputationBehaviorSubject.Value)
                          .Throttle(TimeSpan.FromMilliseconds(50))
                          .Synchronize()
                          .Subscribe(async computationTrigger =>
                          {
                              if (!isFormEditableBehaviorSubject.Value)
                              {
                                  _logger.Debug("Form is not editable");
                                  resultObserver?.OnNext(new ComputationExecutionResult(null, ExecutionStatus.NoComputation));
                                  return;
                              }

                              // Only field-change triggers are filtered further; any other trigger
                              // kind goes straight to the editability check and computation.
                              if (computationTrigger is IFieldValueChangeComputationTrigger fieldValueChangeComputationTrigger)
                              {
                                  // A run is needed if any modified field is a computation input.
                                  // Failing that, it is still needed if a modified field is an
                                  // output that is now empty or still marked as computed, so
                                  // cleared outputs get recomputed.
                                  HashSet<string> inputFieldVersionReferences = new HashSet<string>(computationTemplate.Inputs.Select(i => i.FieldVersionReference).Distinct());
                                  if (!fieldValueChangeComputationTrigger.ModifiedFormFields.Any(fieldWrapper => inputFieldVersionReferences.Contains(fieldWrapper.FormFieldTemplate.VersionReference)))
                                  {
                                      HashSet<string> outputFieldVersionReferences = new HashSet<string>(computationTemplate.Outputs.Select(i => i.FieldVersionReference).Distinct());
                                      if (!fieldValueChangeComputationTrigger.ModifiedFormFields.Any(fieldWrapper =>
                                      {
                                          if (!outputFieldVersionReferences.Contains(fieldWrapper.FormFieldTemplate.VersionReference))
                                              return false;

                                          // Blocks synchronously on the field's latest history,
                                          // since this check runs inside a synchronous Any
                                          // predicate.
                                          var fieldHistory = fieldWrapper.LatestFormFieldHistoryObservable.FirstAsync().GetAwaiter().GetResult();
                                          if (String.IsNullOrEmpty(fieldHistory?.RawValue))
                                              return true;

                                          // An output whose value is marked computed counts as a
                                          // reason to run, so that value is refreshed. An output
                                          // holding a value entered by hand does not.
                                          if (fieldHistory?.MetaData is IComputableFormFieldHistoryMetaData computableFormFieldHistoryMetaData &&
                                              computableFormFieldHistoryMetaData.ComputationInfo is { IsComputed: true })
                                              return true;

                                          return false;
                                      }))
                                      {
                                          _logger.Debug("Modified fields are not part of the computation input list, nor is a cleared output field, skipping computation");
                                          resultObserver?.OnNext(new ComputationExecutionResult(computationTrigger, ExecutionStatus.NoComputation));
                                          return;
                                      }
                                  }
                              }

                              // Outputs with an empty reference, or one not found among the form's
                              // field templates, are dropped. Only resolvable output fields take
                              // part in the editability check.
                              IList<IFormFieldTemplate> outputFormFieldTemplateList = computationTemplate.Outputs.Select(o =>
                              {
                                  if (string.IsNullOrEmpty(o.FieldVersionReference) ||
                                      !fieldTemplateVersionReferenceMapping.TryGetValue(o.FieldVersionReference, out IFormFieldTemplate formFieldTemplate))
                                      return null;

                                  return formFieldTemplate;
                              }).Where(t => t != null).ToList();

                              // The status snapshot is read once here and passed into
                              // ComputeAsync, so the gate below and the per-field checks during
                              // assignment use the same status.
                              IFormStatusHistory latestFormStatusHistory = await _formStatusService.ObserveLatestFormStatusHistory(form).FirstAsync();
                              // The run is skipped only when no output at all can be edited; a
                              // single editable output is enough to proceed.
                              if (!outputFormFieldTemplateList.Any(t => t.CanBeEdited(latestFormStatusHistory)))
                              {
                                  _logger.Debug("Output fields cannot be edited given the current conditional editing context");
                                  resultObserver?.OnNext(new ComputationExecutionResult(computationTrigger, ExecutionStatus.NoComputation));
                                  return;
                              }

                              try
                              {
                                  computationInProgress = true;
                                  // A timeout and any exception raised by the run land in the
                                  // catch below, which reports ComputationFailure. Either way the
                                  // finally clears the in-progress flag.
                                  await ComputeAsync(form, computationTemplate, computationWorkbookTempFile, presetWorkbookTempFiles, fieldTemplateVersionReferenceMapping, latestFormStatusHistory).AwaitWithTimeout(_constantProvider.ItemFieldComputationTimeout);

                                  resultObserver?.OnNext(new ComputationExecutionResult(computationTrigger, ExecutionStatus.ComputationSuccess));
                              }
                              catch (Exception exception)
                              {
                                  _errorTracker.NotifyAndTrackError(exception, errorMessage: Strings.ComputationEngineFailedToInitializeErrorMessage);

                                  resultObserver?.OnNext(new ComputationExecutionResult(computationTrigger, ExecutionStatus.ComputationFailure));
                              }
                              finally
                              {
                                  // Without this reset, the Where above would drop every later
                                  // trigger after the first failure.
                                  computationInProgress = false;
                              }
                          }).DisposeWith(disposables);
                  }
                  catch (Exception exception)
                  {
                      // Reached only for failures during setup (template, field templates, temp
                      // files). No trigger subscription exists afterwards, so this form is never
                      // computed again.
                      _errorTracker.NotifyAndTrackError(exception, errorMessage: Strings.ComputationEngineFailedToInitializeErrorMessage);
                      resultObserver?.OnNext(new ComputationExecutionResult(null, ExecutionStatus.ComputationFailure));
                  }
              });

            return disposables;
        }

        /// <summary>
        /// Tags a DateTime? as a date-only value, so the type switch in SetOrClearCellValue can
        /// write a DATE formula. Without the wrapper it could not tell it apart from a DateTime or
        /// time value.
        /// </summary>
        private struct DateWrapper
        {
            public DateWrapper(DateTime? date)
            {
                Date = date;
            }

            public DateTime? Date { get; set; }
        }

        /// <summary>
        /// Tags a DateTime? as a time-of-day value, so only its hour, minute and second are
        /// written, as a TIME formula.
        /// </summary>
        private struct TimeWrapper
        {
            public TimeWrapper(DateTime? time)
            {
                Time = time;
            }

            public DateTime? Time { get; set; }
        }

        /// <summary>
        /// Runs on the thread pool so workbook loading and calculation stay off the caller's
        /// context. The caller awaits it under a timeout. All field histories are read once up
        /// front, so inputs and output-skip checks see the same snapshot. Output assignment
        /// failures are logged per field and never fail the run. Only commit errors, workbook
        /// loading errors and the history read propagate to the caller.
        /// </summary>
        private async Task ComputeAsync(IForm form, IComputationTemplate computationTemplate, ITempFile computationWorkbookTempFile, IEnumerable<ITempFile> presetWorkbookTempFiles, IDictionary<string, IFormFieldTemplate> fieldTemplateVersionReferenceMapping, IFormStatusHistory latestFormStatusHistory)
        {
            Task task = Task.Run(async () =>
            {
                _logger.Debug("Computing fields");

                using CompositeDisposable disposables = new CompositeDisposable();

                _logger.Debug($"Setting up computation for form template {form.FormTemplate.ToLogString()} with computation template {computationTemplate.Id}");

                IWorkbook workbook;
                using (_logger.Time("Loading workbook"))
                {
                    workbook = _workbookFactory.LoadWorkbook(computationWorkbookTempFile.FilePath).DisposeWith(disposables);
                }

                // Keyed by form field template Id, not by version reference; lookups below first
                // map a version reference to its template, then its Id to the history.
                IReadOnlyDictionary<string, IFormFieldHistory> allFormFieldHistoryDictionary = await _formFieldService.ObserveFormFieldLatestHistoryAllTemplates(form).FirstAsync();

                // Presets are merged and inputs written while calculation is suspended, so
                // formulas are not recalculated after every single change.
                using (workbook.SuspendCalculation())
                {
                    foreach (var presetWorkbookTempFile in presetWorkbookTempFiles)
                    {
                        string presetFileName = Path.GetFileName(presetWorkbookTempFile.FilePath);
                        IWorkbook presetWorkbook;
                        using (_logger.Time($"Loading workbook from preset file '{presetFileName}'"))
                        {
                            presetWorkbook = _workbookFactory.LoadWorkbook(presetWorkbookTempFile.FilePath);
                        }

                        using (presetWorkbook)
                        {
                            foreach (IWorksheet presetWorksheet in presetWorkbook.Worksheets)
                            {
                                using (_logger.Time($"Merging worksheet '{presetWorksheet.Name}' from preset file '{presetFileName}'"))
                                {
                                    // Worksheets already present are skipped. The template's own
                                    // sheets always win, and for a name found in several presets
                                    // the first merged preset wins.
                                    workbook.MergeWorksheet(presetWorksheet, MergingStrategy.SkipWhenWorksheetAlreadyExists);
                                }
                            }
                        }
                    }

                    using (_logger.Time($"Writing {computationTemplate.Inputs.Count} values to workbook"))
                    {
                        // An input is skipped when its field template or history is missing, or
                        // when it has no cell address. It is also skipped when its own value is
                        // marked computed, so computed results are not fed back as inputs.
                        foreach (var inputComputationCellAttribute in computationTemplate.Inputs)
                        {
                            if (!fieldTemplateVersionReferenceMapping.TryGetValue(inputComputationCellAttribute.FieldVersionReference, out IFormFieldTemplate fieldTemplate) ||
                                !allFormFieldHistoryDictionary.TryGetValue(fieldTemplate.Id, out IFormFieldHistory fieldHistory))
                                continue;

                            if (fieldHistory?.MetaData is IComputableFormFieldHistoryMetaData { ComputationInfo: { IsComputed: true } })
                                continue;

                            if (String.IsNullOrEmpty(inputComputationCellAttribute.CellAddress))
                                continue;

                            // A history present in the dictionary but null still reaches here, and
                            // the cell is then cleared.
                            SetOrClearCellValue(workbook, inputComputationCellAttribute, fieldHistory);
                        }
                    }
                }

                // A fresh session per run, so assignments from this run are committed together
                // below.
                IFormFieldValueSetterSession formFieldValueSetterSession = _formFieldValueSetterSessionFactory();

                using (_logger.Time($"Reading out {computationTemplate.Outputs.Count} values from workbook"))
                {
                    List<Task> assignmentTasks = new List<Task>();

                    // An output cell is written back only when its field has no history, an empty
                    // value, or a value already marked computed. A field holding a non-empty value
                    // whose metadata is computable but not flagged computed keeps the user's
                    // value.
                    foreach (var outputComputationCellAttribute in computationTemplate.Outputs)
                    {
                        if (string.IsNullOrEmpty(outputComputationCellAttribute.FieldVersionReference) ||
                            !fieldTemplateVersionReferenceMapping.TryGetValue(outputComputationCellAttribute.FieldVersionReference, out IFormFieldTemplate fieldTemplate))
                            continue;

                        if (allFormFieldHistoryDictionary.TryGetValue(fieldTemplate.Id, out IFormFieldHistory fieldHistory))
                        {
                            // Matches only computable metadata; a history with another metadata
                            // type, or none, is not skipped here and is overwritten.
                            if (fieldHistory?.MetaData is IComputableFormFieldHistoryMetaData { ComputationInfo: null or { IsComputed: not true } } &&
                                !String.IsNullOrEmpty(fieldHistory?.RawValue))
                                continue;
                        }

                        if (String.IsNullOrEmpty(outputComputationCellAttribute.CellAddress))
                            continue;

                        // Each assignment's failure is logged by its continuation. Since the
                        // continuation itself completes normally, WhenAll below does not fault
                        // because of a single field.
                        assignmentTasks.Add(SetComputedFieldValueFromCellAsync(
                            workbook, outputComputationCellAttribute,
                            form, fieldTemplate, fieldHistory, latestFormStatusHistory.FormStatus, formFieldValueSetterSession)
                            .ContinueWith(t =>
                            {
                                if (t.Exception != null)
                                {
                                    _logger.Error(t.Exception);
                                }
                            }));
                    }

                    await Task.WhenAll(assignmentTasks);
                }

                using (_logger.Time("Committing field values"))
                {
                    // Runs after every assignment task has finished, so all values of this run are
                    // committed in one step.
                    await formFieldValueSetterSession.CommitAsync();
                }
            });

            await task;
        }

        /// <summary>
        /// Chooses a cell representation from the field's content type. Text-like fields pass their
        /// raw value. Numbers and dates go through the template helper, links become a count, and
        /// images a presence marker. A null or failed extraction clears the cell, so a stale value
        /// from the template spreadsheet is not used. An unsupported content type only logs and
        /// leaves the cell untouched.
        /// </summary>
        private void SetOrClearCellValue(IWorkbook workbook, IComputationCellAttribute cellAttribute, IFormFieldHistory fieldHistory)
        {
            // A field with no history clears its cell; the setter is never called because
            // shouldClearValue is true.
            if (fieldHistory == null)
            {
                SetOrClearCellValue(workbook, cellAttribute, true, c => false);
                return;
            }

            object observableValue = null;

            IFormFieldTemplate formFieldTemplate = fieldHistory.FormFieldTemplate;
            switch (formFieldTemplate.ContentType)
            {
                case FormFieldTemplateContentType.List:
                case FormFieldTemplateContentType.AutocompleteMultipleSelect:
                case FormFieldTemplateContentType.AutocompleteMultipleSelectWithAddNew:
                case FormFieldTemplateContentType.AutocompleteWithAddNew:
                case FormFieldTemplateContentType.File:
                case FormFieldTemplateContentType.MultipleFiles:
                case FormFieldTemplateContentType.KeyValueTable:
                case FormFieldTemplateContentType.KeyValueTableExtended:
                case FormFieldTemplateContentType.RichText:
                case FormFieldTemplateContentType.Text:
                case FormFieldTemplateContentType.Tel:
                case FormFieldTemplateContentType.TextMultiLine:
                case FormFieldTemplateContentType.ItemContainerReaderWithAddNew:
                case FormFieldTemplateContentType.ShortTextWithOption:
                    // The raw stored string is used unchanged for these types; an empty string is
                    // cleared later in the string case.
                    observableValue = fieldHistory?.RawValue;
                    break;
                case FormFieldTemplateContentType.Decimal:
                    {
                        // Only a successful extraction with a value yields a number; otherwise
                        // observableValue stays null and the cell is cleared.
                        if (_formFieldTemplateHelper.TryExtractFieldHistoryValue(formFieldTemplate, fieldHistory, out decimal? value) && value != null)
                            observableValue = value.Value;

                        break;
                    }

                case FormFieldTemplateContentType.Integer:
                case FormFieldTemplateContentType.ProgressIndicator:
                    {
                        // The boxed non-null int? becomes a boxed int, so it matches the int case
                        // below.
                        if (_formFieldTemplateHelper.TryExtractFieldHistoryValue(formFieldTemplate, fieldHistory, out int? value) && value != null)
                            observableValue = value;

                        break;
                    }
                case FormFieldTemplateContentType.Date:
                    {
                        // The wrapper is set even when extraction gives null, and the null date is
                        // then handled by the DateWrapper case as a clear.
                        if (_formFieldTemplateHelper.TryExtractFieldHistoryValue(formFieldTemplate, fieldHistory, out DateTime? value))
                            observableValue = new DateWrapper(value);

                        break;
                    }

                case FormFieldTemplateContentType.DateTime:
                    {
                        // Boxing a null DateTime? yields null, which clears the cell; a value
                        // matches the DateTime case and becomes a DATE + TIME formula.
                        if (_formFieldTemplateHelper.TryExtractFieldHistoryValue(formFieldTemplate, fieldHistory, out DateTime? value))
                            observableValue = value;

                        break;
                    }

                case FormFieldTemplateContentType.Link:
                    {
                        // The three counts are summed with lifted nullable arithmetic. For
                        // example, 2 issues, 1 process and 0 documents give 3. A null collection
                        // makes the whole sum null, which clears the cell.
                        if (fieldHistory?.MetaData is ILinkFormFieldHistoryMetaData linkFieldHistoryMetaData)
                            observableValue = linkFieldHistoryMetaData.IssueIds?.Count + linkFieldHistoryMetaData.ProcessIds?.Count + linkFieldHistoryMetaData.DocumentIds?.Count;

                        break;
                    }

                case FormFieldTemplateContentType.Image:
                case FormFieldTemplateContentType.ImageWithHotspots:
                case FormFieldTemplateContentType.ImageWithMarkup:
                    {
                        if (fieldHistory is IImageFormFieldHistory imageFormFieldHistory &&
                            imageFormFieldHistory.Value != null)
                        {
                            // Only presence is exposed to the spreadsheet; an image field without
                            // a value leaves observableValue null and its cell is cleared.
                            observableValue = "HasImage";
                        }

                        break;
                    }

                case FormFieldTemplateContentType.Time:
                    {
                        // Only the time-of-day parts are written later; the date part of the
                        // extracted value is ignored.
                        if (_formFieldTemplateHelper.TryExtractFieldHistoryValue(formFieldTemplate, fieldHistory, out DateTime? value))
                            observableValue = new TimeWrapper(value);

                        break;
                    }

                case FormFieldTemplateContentType.ReadOnlyDate:
                    {
                        if (_formFieldTemplateHelper.TryExtractFieldHistoryValue(formFieldTemplate, fieldHistory, out DateTime? value))
                            observableValue = new DateWrapper(value);

                        break;
                    }

                case FormFieldTemplateContentType.ReadOnlyDateTime:
                    {
                        if (_formFieldTemplateHelper.TryExtractFieldHistoryValue(formFieldTemplate, fieldHistory, out DateTime? value))
                            observableValue = value;

                        break;
                    }
                case FormFieldTemplateContentType.ReadOnlyDecimal:
                    {
                        if (_formFieldTemplateHelper.TryExtractFieldHistoryValue(formFieldTemplate, fieldHistory, out decimal? value) && value != null)
                            observableValue = value.Value;

                        break;
                    }
                case FormFieldTemplateContentType.ReadOnlyInteger:
                    {
                        if (_formFieldTemplateHelper.TryExtractFieldHistoryValue(formFieldTemplate, fieldHistory, out int? value) && value != null)
                            observableValue = value.Value;

                        break;
                    }
                case FormFieldTemplateContentType.ReadOnlyTime:
                    {
                        if (_formFieldTemplateHelper.TryExtractFieldHistoryValue(formFieldTemplate, fieldHistory, out DateTime? value))
                            observableValue = new TimeWrapper(value);

                        break;
                    }

                default:
                    _logger.Warn($"Unsupported field template {formFieldTemplate.ToLogString()}");
                    // Returns before the null check below, so the cell is neither set nor cleared
                    // and keeps whatever the template spreadsheet holds.
                    return;
            }

            // Covers failed extractions, null raw values and null link sums alike: each clears the
            // target cell.
            if (observableValue == null)
            {
                SetOrClearCellValue(workbook, cellAttribute, true, c => false);
                return;
            }

            switch (observableValue)
            {
                case DateWrapper dateValue:
                    // The setter only runs when the date has a value, because a null date sets
                    // shouldClearValue and the clear path returns before calling it.
                    SetOrClearCellValue(workbook, cellAttribute, !dateValue.Date.HasValue, cell =>
                            {
                                DateTime nonNullableDate = dateValue.Date.Value;

                                // Dates are written as a formula rather than a value, with
                                // components as plain integers, for example DATE(year, month, day)
                                // with month 3 written as 3.
                                return cell.TrySetFormula($"DATE({nonNullableDate.Year}, {nonNullableDate.Month}, {nonNullableDate.Day})");
                            }
                        );

                    break;
                
                case DateTime dateTimeValue:
                    // Date and time of day are written as the sum of two formula parts; a time of
                    // 14:05:09 contributes TIME(14, 5, 9). Fractional seconds are dropped.
                    SetOrClearCellValue(workbook, cellAttribute, false, cell =>
                            cell.TrySetFormula($"DATE({dateTimeValue.Year}, {dateTimeValue.Month}, {dateTimeValue.Day}) + TIME({dateTimeValue.Hour}, {dateTimeValue.Minute}, {dateTimeValue.Second})")
                        );

                    break;
                
                case TimeWrapper timeValue:
                    SetOrClearCellValue(workbook, cellAttribute, !timeValue.Time.HasValue, cell =>
                            {
                                DateTime nonNullableTime = timeValue.Time.Value;

                                // For 14:05:09 this writes TIME(14, 5, 9), so the cell holds a
                                // time of day with no date part.
                                return cell.TrySetFormula($"TIME({nonNullableTime.Hour}, {nonNullableTime.Minute}, {nonNullableTime.Second})");
                            }
                        );

                    break;

                case decimal decimalValue:
                    SetOrClearCellValue(workbook, cellAttribute, false, cell => 
                            cell.TrySetValue((double)decimalValue)
                        );

                    break;

                case int integerValue:
                    SetOrClearCellValue(workbook, cellAttribute, false, cell => 
                            cell.TrySetValue(integerValue)
                        );

                    break;

                case string stringValue:
                    // An empty string clears the cell rather than writing an empty text value.
                    SetOrClearCellValue(workbook, cellAttribute, String.IsNullOrEmpty(stringValue), cell => 
                            cell.TrySetValue(stringValue)
                        );

                    break;

                default:
                    _logger.Warn($"Unsupported observable value {observableValue?.GetType().Name}");
                    break;
            }
        }

        /// <summary>
        /// Looks up the target cell, then either clears it or calls valueSetter, never both. Lookup
        /// and write exceptions, such as an unknown worksheet or address, are logged and swallowed,
        /// so writing the other inputs continues.
        /// </summary>
        private void SetOrClearCellValue(IWorkbook workbook, IComputationCellAttribute cellAttribute, bool shouldClearValue, Func<ICell, bool> valueSetter)
        {
            try
            {
                // The cell is addressed by worksheet name plus cell address, both taken from the
                // template's cell attribute.
                ICell cell = workbook.GetWorksheet(cellAttribute.WorksheetName).GetCell(cellAttribute.CellAddress);

                if (shouldClearValue)
                {
                    // A failed clear or set is only logged; the computation still runs with
                    // whatever the cell held before.
                    if (!cell.TryClearCellValue())
                        _logger.Warn($"Couldn't clear cell at [{cellAttribute.WorksheetName + "!" + cellAttribute.CellAddress}]");

                    return;
                }

                if (!valueSetter(cell))
                    _logger.Warn($"Couldn't set cell value at [{cellAttribute.WorksheetName + "!" + cellAttribute.CellAddress}]");
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
            }
        }

        /// <summary>
        /// Reads the output cell as the value type that fits the field's content type, then hands
        /// off to the generic overload. A failed cell lookup returns a faulted task rather than
        /// throwing, so the caller's continuation logs it like any other assignment failure.
        /// </summary>
        private Task SetComputedFieldValueFromCellAsync(IWorkbook workbook, IComputationCellAttribute cellAttribute, IForm form, IFormFieldTemplate formFieldTemplate, IFormFieldHistory latestFormFieldHistory, IFormStatus currentFormStatus, IFormFieldValueSetterSession formFieldValueSetterSession)
        {
            ICell cell;
            try
            {
                cell = workbook.GetWorksheet(cellAttribute.WorksheetName).GetCell(cellAttribute.CellAddress);
            }
            catch (Exception exception)
            {
                return Task.FromException(exception);
            }

            // Content types not listed here log a warning and leave the field unchanged, even if
            // the template maps them as outputs.
            switch (formFieldTemplate.ContentType)
            {
                case FormFieldTemplateContentType.Date:
                case FormFieldTemplateContentType.DateTime:
                case FormFieldTemplateContentType.ReadOnlyDate:
                case FormFieldTemplateContentType.ReadOnlyDateTime:
                case FormFieldTemplateContentType.ReadOnlyTime:
                case FormFieldTemplateContentType.Time:
                    {
                        // The boolean result is ignored; the returned cell value is checked for
                        // validity in the generic overload.
                        cell.TryGetValue(out ICellValue<DateTime> cellValue);

                        return SetComputedFieldValueFromCellAsync(cellValue, form, formFieldTemplate, latestFormFieldHistory, currentFormStatus, formFieldValueSetterSession);
                    }

                case FormFieldTemplateContentType.Decimal:
                case FormFieldTemplateContentType.ReadOnlyDecimal:
                    {
                        // Decimal fields are read as double; the resolved setter for double
                        // converts the value for the field.
                        cell.TryGetValue(out ICellValue<double> cellValue);

                        return SetComputedFieldValueFromCellAsync(cellValue, form, formFieldTemplate, latestFormFieldHistory, currentFormStatus, formFieldValueSetterSession);
                    }

                case FormFieldTemplateContentType.ProgressIndicator:
                case FormFieldTemplateContentType.ReadOnlyInteger:
                    {
                        cell.TryGetValue(out ICellValue<int> cellValue);

                        return SetComputedFieldValueFromCellAsync(cellValue, form, formFieldTemplate, latestFormFieldHistory, currentFormStatus, formFieldValueSetterSession);
                    }

                case FormFieldTemplateContentType.List:
                case FormFieldTemplateContentType.ShortTextWithOption:
                    {
                        cell.TryGetValue(out ICellValue<string> cellValue);

                        return SetComputedFieldValueFromCellAsync(cellValue, form, formFieldTemplate, latestFormFieldHistory, currentFormStatus, formFieldValueSetterSession);
                    }

                default:
                    _logger.Warn($"Cannot set computed value for field template {formFieldTemplate.ToLogString()}");
                    return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Writes one computed value through a setter resolved for the field template and value
        /// type. Every write is tagged with DataInputInfo.Manual and a ComputationInfo marked
        /// IsComputed. The trigger filter and ComputeAsync rely on that flag to recognize computed
        /// values on later runs. Invalid cell values clear the field instead of writing.
        /// </summary>
        private Task SetComputedFieldValueFromCellAsync<TValue>(ICellValue<TValue> cellValue, IForm form, IFormFieldTemplate formFieldTemplate, IFormFieldHistory latestFormFieldHistory, IFormStatus currentFormStatus, IFormFieldValueSetterSession formFieldValueSetterSession)
        {
            IFormFieldValueSetter<TValue> formFieldValueSetter = _formFieldValueSetterResolver.GetFormFieldValueSetter<TValue>(formFieldTemplate);
            
            // Checked per field against the status snapshot from the run; a non-editable output is
            // skipped even though others in the same run are written.
            bool fieldIsEditable = formFieldTemplate.CanBeEdited(currentFormStatus);
            if (!fieldIsEditable)
            {
                _logger.Debug($"Field {formFieldTemplate.ToLogString()} is not editable, ignoring");

                return Task.CompletedTask;
            }

            // The wrapper is built from the snapshot history, and its observables are single-value
            // streams. The setter therefore sees the state as of the start of the run, not live
            // updates.
            FormFieldWrapper formFieldWrapper = new FormFieldWrapper
            {
                Form = form,
                FormFieldTemplate = formFieldTemplate,
                LatestFormFieldHistory = latestFormFieldHistory,
                LatestFormFieldHistoryObservable = Observable.Return(latestFormFieldHistory),
                IsEditable = Observable.Return(fieldIsEditable)
            };

            // No other field wrappers are passed to the setter.
            IEnumerable<FormFieldWrapper> allFormFieldWrappers = Enumerable.Empty<FormFieldWrapper>();

            DataInputInfo dataInputInfo = DataInputInfo.Manual;
            ComputationInfo computationInfo = new ComputationInfo
            {
                IsComputed = true
            };

            // An invalid cell, for example a formula error or an unreadable value, clears the
            // field. The formula error's text, when present, is stored in the ComputationInfo so
            // it is kept with the cleared value.
            if (!cellValue.IsValid)
            {
                _logger.Warn($"Invalid value read for form field template {formFieldTemplate.ToLogString()}");

                if (cellValue.FormulaError != null)
                {
                    _logger.Warn($"Evaluation error: {cellValue.FormulaError.ErrorRepresentation}");

                    computationInfo.ComputationError = cellValue.FormulaError.ErrorRepresentation;
                }

                // The clear goes through the run's session, so it is committed together with the
                // other outputs.
                return formFieldValueSetter.ClearFieldValueAsync(form, formFieldWrapper, allFormFieldWrappers, dataInputInfo, computationInfo, formFieldValueSetterSession)
                    .ContinueWith(t =>
                    {
                        if (t.Exception != null)
                        {
                            _logger.Error(t.Exception);
                        }
                    });
            }

            // On success the value joins the session and is committed with the rest of the run.
            // Failures are logged here, so the returned task never faults.
            return formFieldValueSetter.SetFieldValueAsync(form, formFieldWrapper, allFormFieldWrappers, cellValue.Value, dataInputInfo, computationInfo, formFieldValueSetterSession)
                .ContinueWith(t =>
                {
                    if (t.Exception != null)
                    {
                        _logger.Error(t.Exception);

                        try
                        {
                            // After a failed set, a clear is started with no session and is not
                            // awaited. Exceptions it throws synchronously are ignored, and its own
                            // task's outcome is not observed.
                            _ = formFieldValueSetter.ClearFieldValueAsync(form, formFieldWrapper, allFormFieldWrappers, dataInputInfo, computationInfo, null);
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                });
        }
    }
}
