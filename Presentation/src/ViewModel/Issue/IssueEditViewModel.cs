/*
 * Drives the screen for adding or editing an issue: it loads the issue's field view models from a
 * delegate, shows a filtered and sorted subset of them, and saves field values and then the status
 * change. All fields live in one source list that feeds validation, field computation, saving and
 * the visible filtered collection. Save is enabled only when every field is valid, editing is
 * allowed and the status part can proceed. QR code, NFC and autofill commands write values while a
 * suspend flag is held true, then push one computation trigger for the fields they filled. Edit
 * mode takes the edit permission from the delegate, while add mode always allows editing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using ReactiveUI.Fody.Helpers;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Extension;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Issue.AddEdit.Field;
using ReactiveUI;
using PresentationResources = Presentation.Resources.i18n.Strings;

namespace Presentation.ViewModel.Issue
{
    /// <summary>
    /// View model for one issue form; its behaviour is set by IssueEditOptions and the injected
    /// delegates, and most pipelines are wired in the constructor, OnFirstActivation and
    /// InitFields.
    /// </summary>
    public class IssueEditViewModel : ActivableBaseViewModel
    {
        /// <summary>
        /// Edit makes edit permission come from the delegate's ObserveCanEdit, any other mode
        /// allows editing; the mode is also passed to ObserveTitle.
        /// </summary>
        public enum Mode
        {
            Add,
            Edit
        }

        /// <summary>
        /// Immutable options; the constructor is private, so values are built only through From or
        /// Default.
        /// </summary>
        public readonly struct IssueEditOptions
        {
            private IssueEditOptions(Mode mode, bool allowAutofillFieldsWithLastIssueInstance, bool focusOnStatusChange,
                bool deleteIssueOnCancel)
            {
                Mode = mode;
                AllowAutofillFieldsWithLastIssueInstance = allowAutofillFieldsWithLastIssueInstance;
                FocusOnStatusChange = focusOnStatusChange;
                DeleteIssueOnCancel = deleteIssueOnCancel;
            }

            public Mode Mode { get; }

            /// <summary>
            /// Read in OnFirstActivation; when false, no query is made and
            /// AutoFillWithPreviousInstance is set to null.
            /// </summary>
            public bool AllowAutofillFieldsWithLastIssueInstance { get; }

            /// <summary>
            /// Copied once into the reactive FocusOnStatusChange property by the constructor.
            /// </summary>
            public bool FocusOnStatusChange { get; }

            /// <summary>
            /// When true, a confirmed cancel deletes the issue through the delegate before leaving
            /// the screen.
            /// </summary>
            public bool DeleteIssueOnCancel { get; }

            /// <summary>
            /// Same as From() with every default: Add mode and all three flags false.
            /// </summary>
            public static IssueEditOptions Default() => From();

            public static IssueEditOptions From(
                Mode mode = Mode.Add,
                bool allowAutofillFieldsWithLastIssueInstance = false,
                bool focusOnStatusChange = false,
                bool deleteIssueOnCancel = false)
                => new IssueEditOptions(mode, allowAutofillFieldsWithLastIssueInstance, focusOnStatusChange,
                    deleteIssueOnCancel);
        }

        private readonly INavigationService _navigationService;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;

        private readonly IIssueEditViewModelDelegate _issueEditViewModelDelegate;
        private readonly IIssueEditViewModelComputationDelegate _issueEditViewModelComputationDelegate;
        private readonly IIssueNFCTagMappingDelegate _issueNFCTagMappingDelegate;
        private readonly IIssueQRCodeMappingDelegate _issueFieldQRCodeMappingDelegate;

        private readonly IssueEditOptions _options;

        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveCommand<Unit, Unit> _saveCommand;
        private readonly ReactiveCommand<bool, bool> _setIsAllFieldsShownCommand;
        private readonly ReactiveCommand<Unit, Unit> _scanQRCodeCommand;
        private readonly ReactiveCommand<Unit, Unit> _autoFillCommand;

        /// <summary>
        /// Holds every field view model from the delegate, unfiltered; saving and autofill use
        /// these items rather than the visible IssueFields.
        /// </summary>
        private readonly SourceList<BaseIssueEditFieldViewModel> _issueFieldSourceList;

        /// <summary>
        /// Filtered, sorted view of the fields exposed as IssueFields, produced by InitFields.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<BaseIssueEditFieldViewModel>>
            _lazyReadOnlyFilteredIssueFields;

        /// <summary>
        /// Created on first access of AddIssueStatusViewModel and disposed with the view model's
        /// Disposables.
        /// </summary>
        private readonly Lazy<AddIssueStatusViewModel> _lazyAddIssueStatusViewModel;
        /// <summary>
        /// Starts false, so saving stays disabled until the validation pipeline from
        /// OnFirstActivation reports all fields valid.
        /// </summary>
        private readonly ISubject<bool> _issueFieldValidSubject;
        /// <summary>
        /// Pushed true while a scan or autofill writes values and back to false afterwards; the
        /// computation delegate receives it.
        /// </summary>
        private readonly ISubject<bool> _suspendComputationSubject;
        /// <summary>
        /// Receives triggers both from autofill and scan commands and from per-field value changes
        /// set up in SetupFieldComputation.
        /// </summary>
        private readonly ISubject<IComputationTrigger> _triggerComputationSubject;
        private readonly ReactiveCommand<Unit, Unit> _scanNFCTagCommand;

        public IssueEditViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            IIssueEditViewModelDelegate issueEditViewModelDelegate,
            IIssueEditViewModelComputationDelegate issueEditViewModelComputationDelegate,
            IIssueNFCTagMappingDelegate issueNFCTagMappingDelegate,
            IIssueQRCodeMappingDelegate issueFieldQRCodeMappingDelegate,
            IssueEditOptions? options = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            issueEditViewModelDelegate.AssertNotNull(nameof(issueEditViewModelDelegate));
            issueEditViewModelComputationDelegate.AssertNotNull(nameof(issueEditViewModelComputationDelegate));
            issueNFCTagMappingDelegate.AssertNotNull(nameof(issueNFCTagMappingDelegate));
            issueFieldQRCodeMappingDelegate.AssertNotNull(nameof(issueFieldQRCodeMappingDelegate));

            _navigationService = navigationService;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;

            _issueEditViewModelDelegate = issueEditViewModelDelegate;
            _issueEditViewModelComputationDelegate = issueEditViewModelComputationDelegate;
            _issueNFCTagMappingDelegate = issueNFCTagMappingDelegate;
            _issueFieldQRCodeMappingDelegate = issueFieldQRCodeMappingDelegate;

            // A null options argument falls back to Add mode with all flags false.
            _options = options ?? IssueEditOptions.Default();
            _issueFieldValidSubject = new BehaviorSubject<bool>(false);
            _suspendComputationSubject = new BehaviorSubject<bool>(false);
            _triggerComputationSubject = new Subject<IComputationTrigger>();
            FocusOnStatusChange = _options.FocusOnStatusChange;

            // Emits whether fields may be edited: in Edit mode the delegate's permission stream,
            // otherwise a single true.
            var canEditFieldsObservable = this.DeferObservableSubscriptionToFirstActivation(() =>
            {
                return _options.Mode switch
                {
                    Mode.Edit => _issueEditViewModelDelegate
                        .ObserveCanEdit()
                        .Do(x =>
                        {
                            Logger.Trace($"IssuePermissionAction.Edit? --> {x}");
                        }),
                    _ => Observable.Return(true)
                };
            });

            // Created before the collection factory because InitFields binds the delegate's fields
            // into this list.
            _issueFieldSourceList = new SourceList<BaseIssueEditFieldViewModel>();
            (_lazyReadOnlyFilteredIssueFields, var isLoadingObservable) =
                this.CreateLazyReadOnlyObservableCollection<BaseIssueEditFieldViewModel>(obs =>
                {
                    return InitFields(obs, canEditFieldsObservable);
                });
            // StartWith(true) reports loading until the field pipeline emits false after its first
            // filtered rebuild.
            isLoadingObservable
                .StartWith(true)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.IsLoading)
                .DisposeWith(Disposables);

            _lazyAddIssueStatusViewModel = new Lazy<AddIssueStatusViewModel>(() =>
                _issueEditViewModelDelegate.CreateAddIssueStatusViewModel().DisposeWith(Disposables));

            // Asks for confirmation first; nothing happens unless the dialog reports the button
            // with id "ok".
            _cancelCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Discard");

                var result = await _dialogService.ShowAsync(
                    _dialogConfigurationFactory.CreateAreYouSureConfirmationDialog());

                // ButtonClicked may be null when no button was pressed; the null-conditional makes
                // that case compare false.
                if (result.ButtonClicked?.Id == "ok")
                {
                    if (_options.DeleteIssueOnCancel)
                    {
                        await _issueEditViewModelDelegate.DeleteIssueAsync();
                    }

                    await _navigationService.PopNavigationStackAsync();
                }
            }).HandleException(this);

            // True only when fields are valid and editing is allowed; for example valid=true with
            // canEdit=false gives false.
            var canUpdateIssueFields = this.DeferObservableSubscriptionToFirstActivation(() =>
            {
                return _issueFieldValidSubject
                    .DistinctUntilChanged()
                    .CombineLatest(canEditFieldsObservable, (fieldAreValid, canEditFields) =>
                    {
                        Logger.Trace($"Can save: {fieldAreValid && canEditFields} " +
                                     $"[fieldAreValid: {fieldAreValid}, canEditFields: {canEditFields}]");
                        return fieldAreValid && canEditFields;
                    })
                    .DistinctUntilChanged();
            });
            // Saves field values as the first half of SaveCommand; it can run only while
            // canUpdateIssueFields is true.
            var updateIssueFieldsCommand = ReactiveCommand
                .CreateFromTask(() =>
                {
                    Logger.Debug("UpdateIssueFieldsCommand exec...");
                    // Passes the full source list, so fields hidden by the current filter are
                    // saved too.
                    return _issueEditViewModelDelegate.SaveFieldsValueAsync(_issueFieldSourceList.Items);
                }, canUpdateIssueFields).HandleException(this);

            // Status part blocks saving only when the status was changed but its save cannot run;
            // an unchanged status gives true whatever CanExecute says.
            var canChangeIssueStatus = this.DeferObservableSubscriptionToFirstActivation(() =>
            {
                return AddIssueStatusViewModel.SaveCommand.CanExecute.CombineLatest(
                    this.WhenAnyValue(x => x.AddIssueStatusViewModel.IsStatusChanged),
                    (canChangeStatus, statusIsChanged) => !statusIsChanged || canChangeStatus);
            });
            // Checks the status save's current CanExecute: if it can run it is invoked, otherwise
            // the screen is popped directly.
            var changeIssueStatusCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var canChangeStatus = await AddIssueStatusViewModel.SaveCommand.CanExecute.FirstAsync();

                if (canChangeStatus)
                {
                    // InvokeCommand starts the status save without awaiting it, so this command
                    // completes before that save finishes.
                    Observable.Return(Unit.Default)
                        .InvokeCommand(this, t => t.AddIssueStatusViewModel.SaveCommand);
                }
                else
                {
                    await _navigationService.PopNavigationStackAsync();
                }
                
            }, canChangeIssueStatus).HandleException(this);

            // Save is enabled only when both the field update and the status step can execute.
            var canSaveFields = this.DeferObservableSubscriptionToFirstActivation(() =>
            {
                return updateIssueFieldsCommand.CanExecute.CombineLatest(changeIssueStatusCommand.CanExecute,
                    (c1, c2) => c1 && c2);
            });
            // The two steps are awaited in turn, so the status step starts only after the field
            // save has completed.
            _saveCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Save");
                await updateIssueFieldsCommand.Execute().ToTask();
                await changeIssueStatusCommand.Execute().ToTask();
            }, canSaveFields).HandleException(this);

            // Enabled only when the QR mapping delegate reports mapping is on for the current
            // issue template.
            var canScanQRCode = this.DeferObservableSubscriptionToFirstActivation(() =>
            {
                return _issueFieldQRCodeMappingDelegate.IsQRCodeMappingEnabled(_issueEditViewModelDelegate.IssueTemplate);
            });
            _scanQRCodeCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Scan QRCode");

                // The reset is created before the flag goes true and wrapped in using, so false is
                // pushed even if the scan throws.
                var suspendDisposable = Disposable.Create(() => _suspendComputationSubject.OnNext(false));

                _suspendComputationSubject.OnNext(true);

                IEnumerable<BaseIssueEditFieldViewModel> fieldViewModels;
                using (suspendDisposable)
                {
                    fieldViewModels = await _issueFieldQRCodeMappingDelegate.ScanAndMapValueAsync(
                        _issueEditViewModelDelegate.IssueTemplate, IssueFields);
                }

                // One trigger covers every filled field; an empty result sends no trigger.
                if (fieldViewModels.Any())
                {
                    Logger.Info($"Triggering computation as some fields have been autofilled");
                    _triggerComputationSubject.OnNext(FieldValueChangeComputationTrigger.Create(fieldViewModels));
                }
                else
                {
                    Logger.Debug($"No field have been autofilled");
                }
            }, canScanQRCode).HandleException(this);

            // Enabled only when the NFC mapping delegate reports mapping is on for the current
            // issue template.
            var canScanNFCTag = this.DeferObservableSubscriptionToFirstActivation(() =>
            {
                return _issueNFCTagMappingDelegate.IsNFCTagMappingEnabled(_issueEditViewModelDelegate.IssueTemplate);
            });
            // Same suspend, scan and trigger sequence as the QR command, using the NFC mapping
            // delegate.
            _scanNFCTagCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Scan NFC tag");

                var suspendDisposable = Disposable.Create(() => _suspendComputationSubject.OnNext(false));

                _suspendComputationSubject.OnNext(true);

                IEnumerable<BaseIssueEditFieldViewModel> fieldViewModels;
                using (suspendDisposable)
                {
                    fieldViewModels = await _issueNFCTagMappingDelegate.ScanAndMapValueAsync(
                        _issueEditViewModelDelegate.IssueTemplate, IssueFields);
                }

                if (fieldViewModels.Any())
                {
                    Logger.Info($"Triggering computation as some fields have been autofilled");
                    _triggerComputationSubject.OnNext(FieldValueChangeComputationTrigger.Create(fieldViewModels));
                }
                else
                {
                    Logger.Debug($"No field have been autofilled");
                }
            }, canScanNFCTag).HandleException(this);
            
            // Autofill is allowed only while IsLoading is false.
            var canExecuteAutofillCommandObservable = this.DeferObservableSubscriptionToFirstActivation(() =>
            {
                return this.WhenAnyValue(x => x.IsLoading).Select(x => !x);
            });
            // Fills values through the delegate's autofill service with computation suspended,
            // then triggers computation for the filled fields.
            _autoFillCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Auto fill");
                
                var suspendDisposable = Disposable.Create(() => _suspendComputationSubject.OnNext(false));

                _suspendComputationSubject.OnNext(true);

                IEnumerable<BaseIssueEditFieldViewModel> fieldViewModels;
                using (suspendDisposable)
                {
                    // Passes the full source list, including fields hidden by the current filter.
                    fieldViewModels = await _issueEditViewModelDelegate.IssueAutoFillService
                        .AutoFillFieldsAsync(_issueFieldSourceList.Items);
                }

                if (fieldViewModels.Any())
                {
                    Logger.Info($"Triggering computation as some fields have been autofilled");
                    _triggerComputationSubject.OnNext(FieldValueChangeComputationTrigger.Create(fieldViewModels));
                }
                else
                {
                    Logger.Debug($"No field have been autofilled");
                }
            }, canExecuteAutofillCommandObservable).HandleException(this);

            // Always executable; setting AllFieldsShown makes the filter in InitFields rebuild the
            // visible list.
            _setIsAllFieldsShownCommand = ReactiveCommand.Create<bool, bool>(showAll =>
            {
                if (showAll)
                {
                    EventTracker.UserEvent("Show all fields");
                }
                else
                {
                    EventTracker.UserEvent("Show editable fields only");
                }
                
                AllFieldsShown = showAll;
                return showAll;
            }, Observable.Return(true));
        }

        /// <summary>
        /// Bound from the delegate's ObserveTitle each time the view model is activated.
        /// </summary>
        [Reactive] public string Title { get; private set; }
        /// <summary>
        /// Null when autofilling from the previous issue instance is not offered or has been
        /// dismissed or completed.
        /// </summary>
        [Reactive] public InformativeMessage AutoFillWithPreviousInstance { get; private set; }
        /// <summary>
        /// Starts false, so the visible list shows only fields the filter admits.
        /// </summary>
        [Reactive] public bool AllFieldsShown { get; private set; }
        [Reactive] public bool IsLoading { get; private set; }
        [Reactive] public bool FocusOnStatusChange { get; private set; }

        /// <summary>
        /// Reading this the first time runs the lazy factory that calls InitFields.
        /// </summary>
        public ReadOnlyObservableCollection<BaseIssueEditFieldViewModel> IssueFields =>
            _lazyReadOnlyFilteredIssueFields.Value;

        public AddIssueStatusViewModel AddIssueStatusViewModel =>
            _lazyAddIssueStatusViewModel.Value;

        public ReactiveCommand<Unit, Unit> ScanQRCodeCommand => _scanQRCodeCommand;

        public ReactiveCommand<Unit, Unit> ScanNFCTagCommand => _scanNFCTagCommand;

        public ReactiveCommand<Unit, Unit> AutoFillCommand => _autoFillCommand;

        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;

        public ReactiveCommand<bool, bool> SetIsAllFieldsShownCommand => _setIsAllFieldsShownCommand;

        /// <summary>
        /// Sets up validity tracking and the offer to autofill from the previous issue instance,
        /// once per view model.
        /// </summary>
        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Combines each field's ValidationContext.Valid into one flag; for example three
            // fields with one invalid gives false, and Switch drops the old combination whenever
            // the list changes.
            _issueFieldSourceList
                .Connect()
                .StartWithEmpty()
                .ToCollection()
                .Select(c => c.Select(x => x.ValidationContext.Valid)
                    .CombineLatest(x => x.All(a => a)))
                .Switch()
                .Subscribe(_issueFieldValidSubject)
                .DisposeWith(Disposables);

            // Each value becomes the informative message: true builds the offer with two buttons,
            // false clears it.
            var canAutofillWithPreviousInstanceSubject = new Subject<bool>();
            canAutofillWithPreviousInstanceSubject.Select(canAutofillWithPreviousInstance =>
                {
                    // False maps to null, which clears AutoFillWithPreviousInstance.
                    if (canAutofillWithPreviousInstance is false) return null;

                    var message = PresentationResources.IssueEditAutoFillWithPreviousIssueInstanceInformativeMessage;
                    var action = new InformativeMessageAction[]
                    {
                        new InformativeMessageAction(
                            PresentationResources.IssueEditAutoFillWithPreviousIssueInstanceInformativeMessageNegativeButtonTitle,
                            () =>
                            {
                                // The negative button pushes false, clearing the offer.
                                canAutofillWithPreviousInstanceSubject.OnNext(false);
                            }),
                        new InformativeMessageAction(
                            PresentationResources.IssueEditAutoFillWithPreviousIssueInstanceInformativeMessagePositiveButtonTitle,
                            () =>
                            {
                                // Runs on the thread pool outside any command, so errors are
                                // caught here and sent to ErrorTracker; if the autofill throws,
                                // the offer is not cleared.
                                Task.Run(async () =>
                                {
                                    try
                                    {
                                        var suspendDisposable = Disposable.Create(() =>
                                            _suspendComputationSubject.OnNext(false));

                                        _suspendComputationSubject.OnNext(true);

                                        IEnumerable<BaseIssueEditFieldViewModel> fieldViewModels;
                                        using (suspendDisposable)
                                        {
                                            fieldViewModels = await _issueEditViewModelDelegate
                                                .IssueAutoFillService.AutoFillFieldsWithLastIssueInstanceAsync(
                                                    _issueFieldSourceList.Items);
                                        }

                                        if (fieldViewModels.Any())
                                        {
                                            Logger.Info(
                                                $"Triggering computation as some fields have been autofilled");
                                            _triggerComputationSubject.OnNext(FieldValueChangeComputationTrigger
                                                .Create(fieldViewModels));
                                        }
                                        else
                                        {
                                            Logger.Debug($"No field have been autofilled");
                                        }

                                        // Clears the offer once the autofill from the previous
                                        // instance has finished.
                                        canAutofillWithPreviousInstanceSubject.OnNext(false);
                                    }
                                    catch (Exception e)
                                    {
                                        ErrorTracker.NotifyAndTrackError(e);
                                    }
                                });
                            }),
                    };
                    // The message text and both button titles come from the localized resources.
                    return InformativeMessage.Info(message, action);
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.AutoFillWithPreviousInstance)
                .DisposeWith(Disposables);
            
            // Only when the option allows it is the autofill service asked whether a previous
            // instance can be used; otherwise the offer is cleared at once.
            if (_options.AllowAutofillFieldsWithLastIssueInstance)
            {
                _issueEditViewModelDelegate.IssueAutoFillService.CanAutofillFieldsWithLastIssueInstance()
                    .Subscribe(canAutoFill =>
                    {
                        canAutofillWithPreviousInstanceSubject.OnNext(canAutoFill);
                    })
                    .DisposeWith(Disposables);
            }
            else
            {
                canAutofillWithPreviousInstanceSubject.OnNext(false);
            }
        }

        /// <summary>
        /// The title binding lives only for the current activation, since it is disposed with the
        /// activation's disposables.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            _issueEditViewModelDelegate.ObserveTitle(_options.Mode)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Title)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Wires the delegate's field stream into the source list, rebuilds field computation on
        /// each list change and maintains the filtered collection; it returns the collection bound
        /// on the main thread.
        /// </summary>
        private ReadOnlyObservableCollection<BaseIssueEditFieldViewModel> InitFields(IObserver<bool> loadingObserver,
            IObservable<bool> canEditFieldsObservable)
        {
            // Marks loading before any field has arrived; the false value is sent after each
            // filtered rebuild.
            loadingObserver.OnNext(true);

            _issueEditViewModelDelegate
                .ObserveIssueEditFieldViewModels(canEditFieldsObservable.Select(x => !x))
                .DisposeMany()
                .BindToSourceList(_issueFieldSourceList)
                .Subscribe()
                .DisposeWith(Disposables);

            // Each new field list replaces the previous computation setup, and SerialDisposable
            // disposes the old one.
            var computationSerialDisposable = new SerialDisposable().DisposeWith(Disposables);

            _issueFieldSourceList
                .Connect()
                .ToCollection()
                .Subscribe(fields =>
                {
                    computationSerialDisposable.Disposable = SetupFieldComputation(fields);
                })
                .DisposeWith(Disposables);

            var filteredFieldSourceList = new SourceList<BaseIssueEditFieldViewModel>();
            // AutoRefresh re-emits when a field's IsEditable changes; together with AllFieldsShown
            // and the current status, the 250 ms throttle collapses bursts into one rebuild.
            _issueFieldSourceList
                .Connect()
                .StartWithEmpty()
                .AutoRefresh(x => x.IsEditable)
                .ToCollection()
                .CombineLatest(
                    this.WhenAnyValue(x => x.AllFieldsShown),
                    _issueEditViewModelDelegate.ObserveCurrentStatus())
                .Throttle(TimeSpan.FromMilliseconds(250))
                .Subscribe(x =>
                {
                    var (fields, allFieldsShown, currentIssueStatus) = x;
                    filteredFieldSourceList.Edit(l =>
                    {
                        // The whole filtered list is cleared and rebuilt on each emission rather
                        // than patched.
                        l.Clear();
                        var filtered =
                            fields
                                .Where(f =>
                                {
                                    // With all fields shown every field passes, and editable
                                    // fields always pass; others pass only for the listed content
                                    // types when the status allows conditional editing and shares
                                    // a tag, e.g. a non-editable Who field tagged {a, b} under a
                                    // conditional status with editable tags {a} is shown.
                                    if (allFieldsShown) return true;

                                    if (f.IsEditable) return true;

                                    return f.IssueFieldTemplate.ContentType switch
                                    {
                                        IssueFieldTemplateContentType.Status
                                            or IssueFieldTemplateContentType.PriorityStatus
                                            or IssueFieldTemplateContentType.Who
                                            or IssueFieldTemplateContentType.When
                                            or IssueFieldTemplateContentType.Where
                                            or IssueFieldTemplateContentType.WhatCause
                                            or IssueFieldTemplateContentType.OtbjectCode
                                            or IssueFieldTemplateContentType.Subject
                                            or IssueFieldTemplateContentType.ServiceSupportedArticle =>
                                            currentIssueStatus.ConditionalEditing &&
                                            f.IssueFieldTemplate.Tags.Intersect(
                                                    currentIssueStatus.EditableIssueFieldTags).Any(),
                                        _ => false
                                    };
                                })
                                .OrderBy(f => f.IssueFieldTemplate.FieldBox.Sort)
                                .ToList();
                        l.AddRange(filtered);
                    });

                    // Loading ends 10 ms after each rebuild, since Throttle on a single value
                    // delays it by that time.
                    Observable.Return(false)
                        .Throttle(TimeSpan.FromMilliseconds(10))
                        .Subscribe(loadingObserver);
                })
                .DisposeWith(Disposables);

            // The reset threshold of 1 makes the bound collection raise a reset for the
            // clear-and-add batches rather than one event per item.
            filteredFieldSourceList
                .Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var lazyCollection, 1)
                .Subscribe()
                .DisposeWith(Disposables);
            return lazyCollection;
        }

        /// <summary>
        /// Hands the template, fields, current status and both subjects to the computation delegate
        /// and adds per-field triggers; all are undone when the returned disposable is disposed.
        /// </summary>
        private IDisposable SetupFieldComputation(IEnumerable<BaseIssueEditFieldViewModel> fieldViewModels)
        {
            var disposable = new CompositeDisposable();

            _issueEditViewModelComputationDelegate
                .SetupFieldComputation(
                    _issueEditViewModelDelegate.IssueTemplate,
                    fieldViewModels,
                    _issueEditViewModelDelegate.ObserveCurrentStatus(),
                    _suspendComputationSubject,
                    _triggerComputationSubject)
                .DisposeWith(disposable);

            // Each field emits a trigger when its history-difference flag or its ComputationInfo
            // changes, unless that info is marked computed; a null info still passes.
            _issueFieldSourceList
                .Connect()
                .ToCollection()
                .Select(fields =>
                {
                    return fields
                        .Select(vm =>
                            vm.CurrentValueIsDifferentFromLatestHistory
                                .CombineLatest(vm.WhenAnyValue(x => x.IsolationContainer.ComputationInfo))
                                .Where(x => x.Item2?.IsComputed != true)
                                .Select(_ => vm))
                        .Merge()
                        .Select(fieldVm => FieldValueChangeComputationTrigger.Create(new[] { fieldVm }));
                })
                .Switch()
                .Subscribe(_triggerComputationSubject)
                .DisposeWith(disposable);

            // Disposed by the SerialDisposable in InitFields when the next field list arrives.
            return disposable;
        }
    }
}
