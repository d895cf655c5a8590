/*
 * Links a spreadsheet to an issue edit form so that some field values are computed from others.
 * SetupFieldComputation fetches the computation template on a background task and copies its
 * spreadsheet and any preset spreadsheets into temp files. It then subscribes to computation
 * triggers and runs ComputeAsync for each trigger it accepts. ComputeAsync loads the workbook,
 * merges the preset worksheets, writes input field values into cells through SetOrClearCellValue,
 * and reads output cells back into field view models through SetComputedFieldValueFromCellAsync.
 * Every outcome that is reported goes to the optional result observer. The returned disposable
 * owns the subscriptions and temp files.
 */
using Autofac;
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Business.Contract.Extension.Model.Issue;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field.MetaData;
using System.Threading.Tasks;
using TalreRen.Spreadsheet.Contract;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.IO;
using Business.Contract.Model.ComputedField;
using Common.Contract.Converter;
using Business.Contract.Model.Common;
using EntitySynchronizer.Contract.Entity;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Presentation.Extension.Entity.Common;
using Presentation.Extension.Entity.Issue;
using Presentation.Contract.ErrorTracking;
using Presentation.Resources.i18n;
using Presentation.Contract.Provider;
using Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter;
using ApplicationService.Contract.File;
using Business.Contract.Model.Preset;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit
{
    /// <summary>
    /// Holds only injected services. Each form's state, such as the in-progress flag, the behavior
    /// subjects and the temp files, lives in the closure built by SetupFieldComputation, so one
    /// instance can serve several forms.
    /// </summary>
    public class IssueEditViewModelComputationDelegate : IIssueEditViewModelComputationDelegate
    {
        #region Private Classes

        /// <summary>
        /// Marks a value as date-only, so the second switch in SetOrClearCellValue writes a DATE
        /// formula without a time part. A bare DateTime gets DATE plus TIME instead. The wrapper
        /// itself is never null, so a missing date is passed on as the clear flag, not caught by
        /// the null check.
        /// </summary>
        private struct DateWrapper
        {
            public DateWrapper(DateTime? date) { Date = date; }

            public DateTime? Date { get; set; }
        }

        /// <summary>
        /// Marks a value as time-only, so it is written as a TIME formula. A null Time inside the
        /// wrapper clears the cell, in the same way as for DateWrapper.
        /// </summary>
        private struct TimeWrapper
        {
            public TimeWrapper(DateTime? time) { Time = time; }

            public DateTime? Time { get; set; }
        }

        #endregion

        private readonly ILogger _logger;
        private readonly IErrorTracker _errorTracker;
        private readonly IConstantProvider _constantProvider;
        private readonly IFileService _fileService;
        private readonly global::Business.Contract.Service.Issue.IIssueFieldService _issueFieldService;
        private readonly global::Business.Contract.Service.ComputedField.IComputedFieldService _computedFieldService;
        /// <summary>
        /// Opens workbook files by path. It is used for the main computation workbook and for each
        /// preset workbook on every computation run.
        /// </summary>
        private readonly IWorkbookFactory _workbookFactory;
        /// <summary>
        /// Supplies a value setter for a given cell value type and field view model. Computed
        /// results reach the form only through these setters.
        /// </summary>
        private readonly IIssueFieldValueSetterResolver _issueFieldValueSetterResolver;
        /// <summary>
        /// Turns a Pass/Fail/N/A choice into the text written into an input cell.
        /// </summary>
        private readonly IEnumConverter<PassFailNa> _passFailNaEnumConverter;

        /// <summary>
        /// Every dependency is checked with AssertNotNull before it is stored. A missing service
        /// therefore surfaces at construction and not during a later computation.
        /// </summary>
        public IssueEditViewModelComputationDelegate(ILogger logger,
                                                     IErrorTracker errorTracker,
                                                     IConstantProvider constantProvider,
                                                     IFileService fileService,
                                                     global::Business.Contract.Service.Issue.IIssueFieldService issueFieldService,
                                                     global::Business.Contract.Service.ComputedField.IComputedFieldService computedFieldService,
                                                     IWorkbookFactory workbookFactory,
                                                     IIssueFieldValueSetterResolver issueFieldValueSetterResolver,
                                                     IEnumConverter<PassFailNa> passFailNaEnumConverter)
        {
            logger.AssertNotNull(nameof(logger));
            errorTracker.AssertNotNull(nameof(errorTracker));
            constantProvider.AssertNotNull(nameof(constantProvider));
            fileService.AssertNotNull(nameof(fileService));
            issueFieldService.AssertNotNull(nameof(issueFieldService));
            computedFieldService.AssertNotNull(nameof(computedFieldService));
            workbookFactory.AssertNotNull(nameof(workbookFactory));
            issueFieldValueSetterResolver.AssertNotNull(nameof(issueFieldValueSetterResolver));
            passFailNaEnumConverter.AssertNotNull(nameof(passFailNaEnumConverter));

            _logger = logger;
            _errorTracker = errorTracker;
            _constantProvider = constantProvider;
            _fileService = fileService;
            _issueFieldService = issueFieldService;
            _computedFieldService = computedFieldService;
            _workbookFactory = workbookFactory;
            _issueFieldValueSetterResolver = issueFieldValueSetterResolver;
            _passFailNaEnumConverter = passFailNaEnumConverter;
        }

        /// <summary>
        /// Returns at once, and the real setup continues on a background task. An empty field list
        /// reports NoComputation synchronously. Later, a missing template, an empty spreadsheet or
        /// a failed setup reports one result with a null trigger. Triggers dropped while suspended,
        /// superseded within the throttle window, or arriving while a computation runs report
        /// nothing. Every other trigger reports exactly one result.
        /// </summary>
        public IDisposable SetupFieldComputation(IIssueTemplate issueTemplate,
                                                 IEnumerable<BaseIssueEditFieldViewModel> fields,
                                                 IObservable<IIssueStatus> issueStatus,
                                                 IObservable<bool> suspendComputation,
                                                 IObservable<IComputationTrigger> triggerComputation,
                                                 IObserver<ComputationExecutionResult> resultObserver = null)
        {
            // With no fields there is nothing to read or write. The caller gets NoComputation with
            // a null trigger and an empty disposable, and no subscription is made.
            if (fields.Any() == false)
            {
                resultObserver?.OnNext(new ComputationExecutionResult(null, ExecutionStatus.NoComputation));

                return Disposable.Empty;
            }

            var disposables = new CompositeDisposable();

            // Starts at false, so triggers pass until suspendComputation emits true. The trigger
            // filter reads Value synchronously at the moment each trigger arrives.
            var suspendComputationBehaviorSubject = new BehaviorSubject<bool>(false);
            suspendComputation.Subscribe(suspendComputationBehaviorSubject).DisposeWith(disposables);

            // Starts at null on purpose. The Where(s != null).FirstAsync call later makes each
            // computation wait until issueStatus has emitted a real status at least once.
            var issueStatusBehaviorSubject = new BehaviorSubject<IIssueStatus>(null);
            issueStatus.Subscribe(issueStatusBehaviorSubject).DisposeWith(disposables);

            // Template lookup, temp file creation and subscription all happen off the caller's
            // thread. Any exception here lands in the outer catch and is reported as a
            // ComputationFailure with a null trigger.
            Task.Run(async () =>
                     {
                         try
                         {
                             var computationTemplate = await _computedFieldService.GetComputationTemplateAsync(issueTemplate);

                             // Without a computation template no trigger subscription is created,
                             // so later triggers are ignored entirely for this form.
                             if (computationTemplate == null)
                             {
                                 _logger.Debug("No computation template for issue template " + issueTemplate.ToLogString());
                                 resultObserver?.OnNext(new ComputationExecutionResult(null, ExecutionStatus.NoComputation));

                                 return;
                             }

                             // An empty spreadsheet is treated like a missing template.
                             // NoComputation is reported once and the method returns before
                             // subscribing.
                             if (computationTemplate.Spreadsheet == null || computationTemplate.Spreadsheet.Length == 0)
                             {
                                 _logger.Debug($"No computation spreadsheet defined for issue template " + issueTemplate.ToLogString());
                                 resultObserver?.OnNext(new ComputationExecutionResult(null, ExecutionStatus.NoComputation));

                                 return;
                             }

                             var issueFieldTemplates = await _issueFieldService.GetIssueFieldTemplatesAsync(issueTemplate);

                             // Maps version reference to field template for resolving output
                             // definitions. ToDictionary throws on duplicate or null references,
                             // which fails the whole setup through the outer catch.
                             var fieldTemplateVersionReferenceMapping = issueFieldTemplates.ToDictionary(t => t.VersionReference, t => t);

                             _logger.Debug("Setting up computation for issue template " + issueTemplate.ToLogString() + " with computation template " + computationTemplate.Id);

                             // The spreadsheet is written to disk once and reused by every
                             // computation run. The temp file is added to the returned disposables
                             // so that it lives as long as the subscription.
                             var computationWorkbookTempFile = (await _fileService.CreateTempFileFromStreamAsync(computationTemplate.Spreadsheet)).DisposeWith(disposables);

                             // Presets load concurrently, and each one is copied into its own temp
                             // file named Preset_{Id}_{new guid} before its stream is disposed.
                             // Task.WhenAll keeps the result array in SpreadsheetPresets order,
                             // and ComputeAsync merges the presets in that order.
                             var presetWorkbookTempFiles = await Task.WhenAll(computationTemplate.SpreadsheetPresets.Select(async p =>
                                                                                                                            {
                                                                                                                                using (var s = await p.Value.LoadResourceAsync())
                                                                                                                                {
                                                                                                                                    return (await _fileService.CreateTempFileFromStreamAsync(s, () => $"Preset_{p.Id}_{Guid.NewGuid()}")).DisposeWith(disposables);
                                                                                                                                }
                                                                                                                            }));

                             // The subscribe callback is async, so Synchronize serializes it only
                             // up to its first await. This flag drops triggers that arrive while
                             // an accepted computation is still running. It is set only after all
                             // skip checks pass.
                             var computationInProgress = false;

                             // The suspend check runs when a trigger arrives. The 250 ms throttle
                             // then keeps only the last trigger of a burst. For example, triggers
                             // at 0, 100 and 200 ms yield one computation for the 200 ms trigger
                             // at about 450 ms. The earlier two are dropped without any result.
                             triggerComputation.Where(x => suspendComputationBehaviorSubject.Value == false)
                                               .Throttle(TimeSpan.FromMilliseconds(250))
                                               .Synchronize()
                                               .Subscribe(async computationTrigger =>
                                                          {
                                                              if (computationInProgress == false)
                                                              {
                                                                  // Only field-value triggers can be skipped by the
                                                                  // input and output test below. Any other trigger
                                                                  // type goes straight to the editability check.
                                                                  if (computationTrigger is IFieldValueChangeComputationTrigger fieldValueTrigger)
                                                                  {
                                                                      // If inputs are not part of the computation, no computation with be executed --> no need to empty outputs.
                                                                      var inputFieldVersionReferences = new HashSet<string>(computationTemplate.Inputs.Select(i => i.FieldVersionReference).Distinct());
                                                                      // The set of input version references is rebuilt for
                                                                      // each trigger from the template's Inputs. Matching
                                                                      // is by the modified field template's
                                                                      // VersionReference.
                                                                      if (fieldValueTrigger.ModifiedIssueFields.Any(fieldVm => inputFieldVersionReferences.Contains(fieldVm.IssueFieldTemplate.VersionReference)) == false)
                                                                      {
                                                                          var outputFieldVersionReferences = new HashSet<string>(computationTemplate.Outputs.Select(i => i.FieldVersionReference).Distinct());
                                                                          // No modified field is an input, so the trigger
                                                                          // still proceeds only if it touched an output that
                                                                          // is empty or holds a computed value. For example, a
                                                                          // user who clears a computed output gets it
                                                                          // refilled. An output holding a manually entered
                                                                          // value does not start a run.
                                                                          if (fieldValueTrigger.ModifiedIssueFields.Any(fieldVm =>
                                                                                                                        {
                                                                                                                            if (outputFieldVersionReferences.Contains(fieldVm.IssueFieldTemplate.VersionReference) == false)
                                                                                                                            {
                                                                                                                                return false;
                                                                                                                            }

                                                                                                                            // This output field has no value yet, so it should be computed.
                                                                                                                            if (fieldVm.HasValue == false)
                                                                                                                            {
                                                                                                                                return true;
                                                                                                                            }

                                                                                                                            // This output field already has a computed value, it should be re-computed when the input changes.
                                                                                                                            if (fieldVm.IsolationContainer.ComputationInfo?.IsComputed == true)
                                                                                                                            {
                                                                                                                                return true;
                                                                                                                            }

                                                                                                                            return false;
                                                                                                                        }) == false)
                                                                          {
                                                                              _logger.Debug($"Modified fields are not part of the computation input list, nor is a cleared output field, skipping computation");

                                                                              resultObserver?.OnNext(new ComputationExecutionResult(computationTrigger, ExecutionStatus.NoComputation));

                                                                              return;
                                                                          }
                                                                      }
                                                                  }

                                                                  // Resolves each output definition to a field
                                                                  // template of this issue template. Outputs with an
                                                                  // empty reference or an unknown one are dropped, so
                                                                  // an output list with nothing resolvable ends up
                                                                  // empty.
                                                                  var computationOutputs = computationTemplate.Outputs.Select(o =>
                                                                                                                              {
                                                                                                                                  if (string.IsNullOrEmpty(o.FieldVersionReference) == false && fieldTemplateVersionReferenceMapping.TryGetValue(o.FieldVersionReference, out var fieldTemplate))
                                                                                                                                  {
                                                                                                                                      return fieldTemplate;
                                                                                                                                  }

                                                                                                                                  return null;
                                                                                                                              })
                                                                                                               .Where(t => t != null)
                                                                                                               .ToList();

                                                                  // The BehaviorSubject replays its latest value. Once
                                                                  // any non-null status has been received, this
                                                                  // completes immediately with the current status.
                                                                  // Before that, it waits.
                                                                  var latestIssueStatus = await issueStatusBehaviorSubject.Where(s => s != null).FirstAsync();
                                                                  // Computation runs only if at least one output field
                                                                  // can be edited under the current status. An empty
                                                                  // output list also makes Any false, so nothing runs
                                                                  // and NoComputation is reported.
                                                                  if (computationOutputs.Any(t => t.CanBeEdited(latestIssueStatus)) == false)
                                                                  {
                                                                      _logger.Debug("Output fields cannot be edited given the current conditional editing context");

                                                                      resultObserver?.OnNext(new ComputationExecutionResult(computationTrigger, ExecutionStatus.NoComputation));
                                                                      return;
                                                                  }

                                                                  // Set only after every skip check, so skipped
                                                                  // triggers never block the next one.
                                                                  computationInProgress = true;

                                                                  try
                                                                  {
                                                                      // Each run is bounded by the configured item field
                                                                      // computation timeout. Exceptions from the
                                                                      // computation or from the timeout wrapper fall into
                                                                      // the catch below and are reported as
                                                                      // ComputationFailure.
                                                                      await ComputeAsync(issueTemplate, computationTemplate, computationWorkbookTempFile, presetWorkbookTempFiles, fields).AwaitWithTimeout(_constantProvider.ItemFieldComputationTimeout);

                                                                      resultObserver?.OnNext(new ComputationExecutionResult(computationTrigger, ExecutionStatus.ComputationSuccess));
                                                                  }
                                                                  catch (Exception e)
                                                                  {
                                                                      // The error goes to the error tracker. Only the
                                                                      // result observer learns which trigger failed.
                                                                      _errorTracker.NotifyAndTrackError(e);

                                                                      resultObserver?.OnNext(new ComputationExecutionResult(computationTrigger, ExecutionStatus.ComputationFailure));
                                                                  }
                                                                  finally
                                                                  {
                                                                      // Reset in finally so that a failed or timed-out run
                                                                      // does not block all later triggers.
                                                                      computationInProgress = false;
                                                                  }
                                                              }
                                                          })
                                               .DisposeWith(disposables);
                         }
                         catch (Exception e)
                         {
                             // Reached for setup failures such as template fetch errors, duplicate
                             // version references or temp file errors. The error is tracked with a
                             // localized message, and no trigger subscription exists afterward.
                             _errorTracker.NotifyAndTrackError(e, errorMessage: Strings.ComputationEngineFailedToInitializeErrorMessage);

                             resultObserver?.OnNext(new ComputationExecutionResult(null, ExecutionStatus.ComputationFailure));
                         }
                     });

            // This object is returned before the background setup finishes. The temp files and the
            // trigger subscription are added to it later, from the background task.
            return disposables;
        }

        /// <summary>
        /// Runs on the thread pool and loads the workbook again from the temp file on every call.
        /// The view model lookups are rebuilt on each call from the current fields.
        /// </summary>
        private Task ComputeAsync(IIssueTemplate issueTemplate,
                                  IComputationTemplate computationTemplate,
                                  ITempFile computationWorkbookTempFile,
                                  IEnumerable<ITempFile> presetWorkbookTempFiles,
                                  IEnumerable<BaseIssueEditFieldViewModel> fieldViewModels)
        {
            return Task.Run(async () =>
                            {
                                _logger.Debug("Computing fields");

                                // Lookup from version reference to field template, built from the
                                // form's own fields. ToDictionary throws on duplicate references,
                                // which fails this run.
                                var fieldTemplateVersionReferenceToIssueFieldTemplateMapping = fieldViewModels.Select(x => x.IssueFieldTemplate)
                                                                                                              .ToDictionary(t => t.VersionReference, t => t);

                                // Keyed by the template Id. Cell definitions are therefore
                                // resolved in two steps: version reference to field template, then
                                // template Id to view model.
                                var fieldVersionReferenceToFieldViewModelMapping = fieldViewModels.ToDictionary(t => t.IssueFieldTemplate.Id,
                                                                                                                t => t);

                                // Disposing this at the end of the lambda, on success or on
                                // exception, also disposes the main workbook registered below.
                                using var disposables = new CompositeDisposable();

                                _logger.Debug("Setting up computation for issue template " + issueTemplate.ToLogString() + " with computation template " + computationTemplate.Id);

                                // 0) Load computation and user preset resources
                                IWorkbook workbook;
                                using (_logger.Time("Loading workbook"))
                                {
                                    // Loaded from the temp file path written during setup, under a
                                    // timing scope for the debug log.
                                    workbook = _workbookFactory.LoadWorkbook(computationWorkbookTempFile.FilePath).DisposeWith(disposables);
                                }

                                // Calculation is suspended while preset worksheets are merged and
                                // inputs are written. Output cells are read only after this scope
                                // has ended.
                                using (workbook.SuspendCalculation())
                                {
                                    // Presets are merged in the order of the temp file array,
                                    // which is the SpreadsheetPresets order. A worksheet from a
                                    // later preset is merged after those of earlier ones.
                                    foreach (var presetWorkbookTempFile in presetWorkbookTempFiles)
                                    {
                                        var presetFileName = Path.GetFileName(presetWorkbookTempFile.FilePath);

                                        IWorkbook presetWorkbook;
                                        using (_logger.Time($"Loading workbook from preset file '{presetFileName}'"))
                                        {
                                            presetWorkbook = _workbookFactory.LoadWorkbook(presetWorkbookTempFile.FilePath);
                                        }

                                        // Each preset workbook is disposed as soon as its
                                        // worksheets have been merged into the main workbook.
                                        using (presetWorkbook)
                                        {
                                            foreach (var presetWorksheet in presetWorkbook.Worksheets)
                                            {
                                                using (_logger.Time($"Merging worksheet '{presetWorksheet.Name}' from preset file '{presetFileName}'"))
                                                {
                                                    // Merges with the default MergingStrategy value.
                                                    workbook.MergeWorksheet(presetWorksheet, default(MergingStrategy));
                                                }
                                            }
                                        }
                                    }

                                    using (_logger.Time($"Writing {computationTemplate.Inputs.Count} values to workbook"))
                                    {
                                        // An input is written only when its version reference
                                        // resolves to a field on this form, the field holds no
                                        // computed value, and a cell address is defined.
                                        // Unresolved inputs leave the workbook's own cell content
                                        // in place.
                                        foreach (var computationCellAttribute in computationTemplate.Inputs)
                                        {
                                            if (fieldTemplateVersionReferenceToIssueFieldTemplateMapping.TryGetValue(computationCellAttribute.FieldVersionReference,
                                                                                                                     out var issueFieldTemplate) &&
                                                fieldVersionReferenceToFieldViewModelMapping.TryGetValue(issueFieldTemplate.Id,
                                                                                                         out var issueEditFieldViewModel))
                                            {
                                                // Skip field values of other compuations
                                                if (issueEditFieldViewModel?.IsolationContainer.ComputationInfo?.IsComputed == true)
                                                {
                                                    continue;
                                                }

                                                if (string.IsNullOrEmpty(computationCellAttribute.CellAddress) == false)
                                                {
                                                    SetOrClearCellValue(workbook, computationCellAttribute, issueEditFieldViewModel);
                                                }
                                            }
                                        }
                                    }
                                }

                                // Runs after calculation has resumed. The timing scope covers the
                                // reads and the awaiting of all setter tasks.
                                using (_logger.Time($"Reading out {computationTemplate.Outputs.Count} values from workbook"))
                                {
                                    var computedFieldValueSetterTasks = new List<Task>();

                                    // An output field that already holds a manually entered value
                                    // is left alone. Fields that are empty or hold a computed
                                    // value are overwritten from the cell.
                                    foreach (var computationCellAttribute in computationTemplate.Outputs)
                                    {
                                        // Update fields with values from computation
                                        if (string.IsNullOrEmpty(computationCellAttribute.FieldVersionReference) == false &&
                                            fieldTemplateVersionReferenceToIssueFieldTemplateMapping.TryGetValue(computationCellAttribute.FieldVersionReference,
                                                                                                                 out var issueFieldTemplate))
                                        {
                                            if (fieldVersionReferenceToFieldViewModelMapping.TryGetValue(issueFieldTemplate.Id,
                                                                                                         out var issueEditFieldViewModel))
                                            {
                                                // Skip field values of other compuations
                                                if (issueEditFieldViewModel?.IsolationContainer.ComputationInfo?.IsComputed != true &&
                                                    issueEditFieldViewModel.HasValue)
                                                {
                                                    continue;
                                                }
                                            }

                                            if (string.IsNullOrEmpty(computationCellAttribute.CellAddress) == false)
                                            {
                                                // Catches exceptions thrown synchronously while
                                                // starting a setter, such as an unknown worksheet,
                                                // and logs them. The remaining outputs are still
                                                // processed.
                                                try
                                                {
                                                    computedFieldValueSetterTasks.Add(SetComputedFieldValueFromCellAsync(workbook, computationCellAttribute, issueEditFieldViewModel));
                                                }
                                                catch (Exception e)
                                                {
                                                    _logger.Error(e);
                                                }
                                            }
                                        }
                                    }

                                    // Each setter task ends in a logging continuation, so a failed
                                    // setter is logged rather than faulting this run.
                                    await Task.WhenAll(computedFieldValueSetterTasks);
                                }
                            });
        }

        /// <summary>
        /// Works in two stages. First, a switch on the view model type turns the field into a plain
        /// value, where null means empty. Then a switch on that value's type chooses how the cell
        /// is written. An unsupported view model type only logs a warning and leaves the cell as
        /// loaded from the workbook.
        /// </summary>
        private void SetOrClearCellValue(IWorkbook workbook, IComputationCellAttribute cellAttribute, BaseIssueEditFieldViewModel issueEditFieldViewModel)
        {
            object fieldValue = null;
            switch (issueEditFieldViewModel)
            {
                case IssueEditCheckboxFieldViewModel checkboxVm:
                    // A checked box writes the template's FieldBox attribute value. An unchecked
                    // box gives null, which clears the cell.
                    fieldValue = checkboxVm.IsChecked ? checkboxVm.IssueFieldTemplate.FieldBox.Attributes?.Value : null;
                    break;
                case IssueEditCreatedByTeamFieldViewModel createdByTeamVm:
                    fieldValue = createdByTeamVm.CreatedByTeam;
                    break;
                case IssueEditCreatedByUserFieldViewModel createdByUserViewModel:
                    fieldValue = createdByUserViewModel.CreatedByUser;
                    break;
                case IssueEditCreatedDateFieldViewModel createdDateFieldViewModel:
                    var createdDateString = createdDateFieldViewModel.CreatedDate;
                    if (string.IsNullOrEmpty(createdDateString) == true)
                    {
                        fieldValue = null;
                    }
                    else
                    {
                        // Parsed with DateTime.Parse under the current culture. The result is a
                        // plain DateTime, so it is written with both its date and its time.
                        fieldValue = DateTime.Parse(createdDateString);
                    }

                    break;
                case IssueEditDateFieldViewModel dateVm:
                    // The picker's selected date wins over the text value. The result is wrapped
                    // so that only DATE(year, month, day) is written.
                    fieldValue = new DateWrapper(dateVm.PropertyContainer.SelectedDate ??
                                                 (string.IsNullOrEmpty(dateVm.Date) ? (DateTime?)null : DateTime.Parse(dateVm.Date)));
                    break;
                case IssueEditDateTimeFieldViewModel dateTimeVm:
                {
                    var dateTime = dateTimeVm.PropertyContainer.SelectedDateTime ??
                                   (string.IsNullOrEmpty(dateTimeVm.DateTime) ? (DateTime?)null : DateTime.Parse(dateTimeVm.DateTime));
                    // Boxed as a plain DateTime, or null when neither the picker nor the text has
                    // a value.
                    fieldValue = dateTime == null ? null : (object)(DateTime)dateTime;
                    break;
                }
                case IssueEditDecimalFieldViewModel decimalVm:
                    // The container value wins over parsing the text. A decimal is later written
                    // to the cell as a double.
                    fieldValue = decimalVm.PropertyContainer.Value ?? (string.IsNullOrEmpty(decimalVm.Value) ? (decimal?)null : decimal.Parse(decimalVm.Value));
                    break;
                case IssueEditImageFieldViewModel imageVm:
                    // Only the presence of an image reaches the spreadsheet, as the text
                    // "HasImage". No image clears the cell.
                    fieldValue = imageVm.PropertyContainer.ImageWrapper != null ? "HasImage" : null;
                    break;
                case IssueEditIntegerFieldViewModel integerVm:
                    fieldValue = integerVm.PropertyContainer.Value ?? (string.IsNullOrEmpty(integerVm.Value) ? (int?)null : int.Parse(integerVm.Value));
                    break;
                case IssueEditLinkFieldViewModel linkVm:
                    // Uses the field's history metadata, or failing that the latest field history.
                    // If neither is link metadata, fieldValue stays null and the cell is cleared.
                    if ((linkVm.IssueFieldHistoryInfo?.MetaData ?? linkVm.IsolationContainer.LatestFieldHistory?.MetaData) is ILinkIssueFieldHistoryMetaData issueFieldHistoryMetaData)
                    {
                        var issueLinksCount = issueFieldHistoryMetaData.IssueIds?.Count;
                        var processLinksCount = issueFieldHistoryMetaData.ProcessIds?.Count;

                        // Nullable arithmetic: if any of the three id lists is null, the sum is
                        // null and the cell is cleared. For example, 2 issue links, 1 process link
                        // and 3 document links give 6. With the document list null, the same input
                        // gives null.
                        var issueProcessLinksCount = issueLinksCount + processLinksCount;

                        var documentLinksCount = issueFieldHistoryMetaData.DocumentIds?.Count;

                        // A non-null int? boxes as an int, so the total is written through the int
                        // case below.
                        var linksCount = issueProcessLinksCount + documentLinksCount;
                        fieldValue = linksCount;
                    }

                    break;
                case IssueEditListFieldViewModel listVm:
                    fieldValue = listVm.Value;
                    break;
                case IssueEditPassFailNaFieldViewModel passFailNaVm:
                    // Converted to the business enum first, then to the converter's text, which is
                    // what the cell receives.
                    fieldValue = _passFailNaEnumConverter.ToString(passFailNaVm.Value.ToBusinessEnumType());
                    break;
                case IssueEditReadOnlyImageFieldViewModel imageVm:
                    // Same presence marker as the editable image field: "HasImage" or a cleared
                    // cell.
                    fieldValue = imageVm.Image != null ? "HasImage" : null;
                    break;
                case IssueEditReadOnlyTextFieldViewModel textVm:
                    fieldValue = textVm.Text;
                    break;
                case IssueEditReadOnlyDateFieldViewModel dateVm:
                    // Read-only dates come from PropertyContainer.Date, or else from the parsed
                    // text, and are written as date-only.
                    fieldValue = new DateWrapper(dateVm.PropertyContainer.Date ??
                                                 (string.IsNullOrEmpty(dateVm.Date) ? (DateTime?)null : DateTime.Parse(dateVm.Date)));
                    break;
                case IssueEditReadOnlyDateTimeFieldViewModel dateTimeVm:
                {
                    var dateTime = dateTimeVm.PropertyContainer.DateTime ??
                                   (string.IsNullOrEmpty(dateTimeVm.DateTime) ? (DateTime?)null : DateTime.Parse(dateTimeVm.DateTime));
                    fieldValue = dateTime == null ? null : (object)(DateTime)dateTime;
                    break;
                }
                case IssueEditReadOnlyDecimalFieldViewModel decimalVm:
                    fieldValue = decimalVm.PropertyContainer.Value ?? (string.IsNullOrEmpty(decimalVm.Value) ? (decimal?)null : decimal.Parse(decimalVm.Value));
                    break;
                case IssueEditReadOnlyIntegerFieldViewModel integerVm:
                    fieldValue = integerVm.PropertyContainer.Value ?? (string.IsNullOrEmpty(integerVm.Value) ? (int?)null : int.Parse(integerVm.Value));
                    break;
                case IssueEditSignatureFieldViewModel signatureVm:
                    fieldValue = signatureVm.PropertyContainer.ImageWrapper != null ? "HasImage" : null;
                    break;
                case IssueEditTeamListFieldViewModel teamVm:
                    fieldValue = teamVm.Team;
                    break;
                case IssueEditTextFieldViewModel textVm:
                    fieldValue = textVm.PropertyContainer.Text;
                    break;
                case IssueEditTimeFieldViewModel timeVm:
                    // Parsed from the text when no time is selected. Only hour, minute and second
                    // reach the TIME formula.
                    var time = timeVm.PropertyContainer.SelectedTime ?? (string.IsNullOrEmpty(timeVm.Time) ? (DateTime?)null : DateTime.Parse(timeVm.Time));
                    fieldValue = new TimeWrapper(time);
                    break;
                case IssueEditUserListFieldViewModel userVm:
                    fieldValue = userVm.User;
                    break;
                // Returns before touching the cell, so the workbook keeps whatever that cell held
                // when loaded.
                default:
                    _logger.Warn($"Computation: Unsupported field content type {issueEditFieldViewModel.IssueFieldTemplate.ContentType}");
                    return;
            }

            // Any null produced above clears the cell, and the value setter is never invoked.
            if (fieldValue == null)
            {
                SetOrClearCellValue(workbook, cellAttribute, true, _ => false);
                return;
            }

            switch (fieldValue)
            {
                // The clear flag is true when the wrapped date is null, so the setter lambda runs
                // only with a value and the ! access cannot fail.
                case DateWrapper dateValue:
                    SetOrClearCellValue(workbook,
                                        cellAttribute,
                                        dateValue.Date == null,
                                        cell =>
                                        {
                                            var date = dateValue.Date!.Value;
                                            return cell.TrySetFormula($"DATE({date.Year}, {date.Month}, {date.Day})");
                                        });
                    break;
                case DateTime dateTimeValue:
                    SetOrClearCellValue(workbook,
                                        cellAttribute,
                                        false,
                                        cell =>
                                        {
                                            var dateTime = dateTimeValue;
                                            // Written as a formula at whole-second precision, so
                                            // milliseconds are dropped. For example, 14:05:09.750
                                            // gives TIME(14, 5, 9).
                                            return cell.TrySetFormula($"DATE({dateTime.Year}, {dateTime.Month}, {dateTime.Day}) + TIME({dateTime.Hour}, {dateTime.Minute}, {dateTime.Second})");
                                        });
                    break;
                case TimeWrapper timeValue:
                    SetOrClearCellValue(workbook,
                                        cellAttribute,
                                        timeValue.Time == null,
                                        cell =>
                                        {
                                            var time = timeValue.Time!.Value;
                                            // Example: a time of 08:30:00 gives the formula
                                            // TIME(8, 30, 0).
                                            return cell.TrySetFormula($"TIME({time.Hour}, {time.Minute}, {time.Second})");
                                        });
                    break;
                // Converted to double for the cell, so digits beyond double precision are lost.
                case decimal decimalValue:
                    SetOrClearCellValue(workbook,
                                        cellAttribute,
                                        false,
                                        cell => cell.TrySetValue(Convert.ToDouble(decimalValue)));
                    
                    break;
                case int integerValue:
                    SetOrClearCellValue(workbook,
                                        cellAttribute,
                                        false,
                                        cell => cell.TrySetValue(integerValue));
                    break;
                case string stringValue:
                    SetOrClearCellValue(workbook,
                                        cellAttribute,
                                        string.IsNullOrEmpty(stringValue),
                                        cell => cell.TrySetValue(stringValue));
                    break;
                // Values of any other type, such as list, team or user values that are not
                // strings, are only logged. Their cells are left as loaded.
                default:
                    _logger.Warn($"Unsupported field value value {fieldValue?.GetType().Name}");
                    break;
            }
        }

        /// <summary>
        /// Resolves the cell by worksheet name and address. It then either clears the cell or calls
        /// valueSetter. A false return from either path is logged as a warning, and any exception,
        /// such as an unknown worksheet, is logged and swallowed so that the other inputs are still
        /// written.
        /// </summary>
        private void SetOrClearCellValue(IWorkbook workbook, IComputationCellAttribute cellAttribute, bool shouldClearValue, Func<ICell, bool> valueSetter)
        {
            try
            {
                var cell = workbook.GetWorksheet(cellAttribute.WorksheetName).GetCell(cellAttribute.CellAddress);

                if (shouldClearValue)
                {
                    if (cell.TryClearCellValue() == false)
                    {
                        _logger.Warn($"Couldn't clear cell at [{cellAttribute.WorksheetName}!{cellAttribute.CellAddress}]");
                    }
                }
                else if (valueSetter(cell) == false)
                {
                    _logger.Warn($"Couldn't set cell value at [{cellAttribute.WorksheetName}!{cellAttribute.CellAddress}]");
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }

        private Task SetComputedFieldValueFromCellAsync(IWorkbook workbook, IComputationCellAttribute cellAttribute, BaseIssueEditFieldViewModel issueEditFieldViewModel)
        {
            // Resolved outside any try block. A bad worksheet name or address throws to
            // ComputeAsync, where the failure is logged for this output only.
            var issueFieldCell = workbook.GetWorksheet(cellAttribute.WorksheetName).GetCell(cellAttribute.CellAddress);
            var expectedIssueFieldTemplate = issueEditFieldViewModel.IssueFieldTemplate;

            // The field's content type decides the CLR type read from the cell. The generic
            // overload then receives a cell value whose IsValid reports whether the read
            // succeeded.
            switch (expectedIssueFieldTemplate.ContentType)
            {
                case IssueFieldTemplateContentType.Date:
                case IssueFieldTemplateContentType.DateTime:
                case IssueFieldTemplateContentType.CreatedDate:
                case IssueFieldTemplateContentType.ReadOnlyDate:
                case IssueFieldTemplateContentType.ReadOnlyDateTime:
                    // The boolean result of TryGetValue is not checked. Validity is judged in the
                    // generic overload from the returned cell value.
                    issueFieldCell.TryGetValue<DateTime>(out ICellValue<DateTime> documentDateTimeValue);
                    return SetComputedFieldValueFromCellAsync(documentDateTimeValue, issueEditFieldViewModel);
                case IssueFieldTemplateContentType.Decimal:
                case IssueFieldTemplateContentType.ReadOnlyDecimal:
                    issueFieldCell.TryGetValue<double>(out ICellValue<double> doubleValue);
                    return SetComputedFieldValueFromCellAsync(doubleValue, issueEditFieldViewModel);
                case IssueFieldTemplateContentType.Integer:
                case IssueFieldTemplateContentType.ReadOnlyInteger:
                    issueFieldCell.TryGetValue<int>(out ICellValue<int> intValue);
                    return SetComputedFieldValueFromCellAsync(intValue, issueEditFieldViewModel);
                case IssueFieldTemplateContentType.Text:
                case IssueFieldTemplateContentType.ReadOnlyText:
                    issueFieldCell.TryGetValue<string>(out ICellValue<string> stringValue);
                    return SetComputedFieldValueFromCellAsync(stringValue, issueEditFieldViewModel);
                // Other content types cannot receive computed values. A warning is logged and a
                // completed task is returned, so the field is not changed.
                default:
                    _logger.Warn($"Cannot set computed value for field template {expectedIssueFieldTemplate.ToLogString()}");
                    break;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes one cell value into a field through the resolved setter. The field is marked as
        /// computed, so later runs treat it as computed: the input loop skips it, the output loop
        /// overwrites it, and a trigger on it starts a recomputation.
        /// </summary>
        private Task SetComputedFieldValueFromCellAsync<TValue>(ICellValue<TValue> cellValue, BaseIssueEditFieldViewModel issueEditFieldViewModel)
        {
            var issueFieldValueSetter = _issueFieldValueSetterResolver.GetIssueFieldValueSetter<TValue>(issueEditFieldViewModel);

            // An empty list of other field view models is passed to the setter.
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFieldViewModels = Enumerable.Empty<BaseIssueEditFieldViewModel>();

            var dataInputInfo = DataInputInfo.Manual;
            // The IsComputed flag is what the checks in SetupFieldComputation and ComputeAsync
            // read back through IsolationContainer.ComputationInfo.
            var computationInfo = new ComputationInfo { IsComputed = true };

            // An invalid read, for example a cell holding a formula error, clears the field
            // instead of setting it. When a formula error exists, its text representation is
            // stored as the computation error.
            if (cellValue.IsValid == false)
            {
                _logger.Warn($"Invalid value read for issue field template {issueEditFieldViewModel.IssueFieldTemplate.ToLogString()}");
                if (cellValue.FormulaError != null)
                {
                    _logger.Warn($"Evaluation error: {cellValue.FormulaError.ErrorRepresentation}");
                    computationInfo.ComputationError = cellValue.FormulaError.ErrorRepresentation;
                }

                // The continuation only logs a faulted clear, so the task returned to ComputeAsync
                // completes even on failure.
                return issueFieldValueSetter.ClearFieldValueAsync(issueEditFieldViewModel, allIssueFieldViewModels, dataInputInfo, computationInfo)
                                            .ContinueWith(t =>
                                                          {
                                                              if (t.Exception != null)
                                                              {
                                                                  _logger.Error(t.Exception);
                                                              }
                                                          });
            }

            // The continuation logs a failed set and then starts a clear of the field. That clear
            // is not awaited, and only exceptions thrown synchronously when starting it are
            // suppressed.
            return issueFieldValueSetter.SetFieldValueAsync(issueEditFieldViewModel, allIssueFieldViewModels, cellValue.Value, dataInputInfo, computationInfo)
                                        .ContinueWith(t =>
                                                      {
                                                          if (t.Exception != null)
                                                          {
                                                              _logger.Error(t.Exception);

                                                              try
                                                              {
                                                                  issueFieldValueSetter.ClearFieldValueAsync(issueEditFieldViewModel, allIssueFieldViewModels, dataInputInfo, computationInfo);
                                                              }
                                                              catch
                                                              {
                                                                  // Better to not obstruct the computation
                                                              }
                                                          }
                                                      });
        }
    }
}
