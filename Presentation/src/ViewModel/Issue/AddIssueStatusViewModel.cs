/*
 * Drives a screen where the user picks a new status for an issue, adds a note, and then saves or
 * discards. A private reactive container holds the current and selected statuses plus the result
 * of the mandatory-field check. The same container object is handed to the delegate as an
 * IAddIssueStatusState stream, and the delegate answers whether saving is allowed, whether
 * mandatory fields must be filled in, whether they are, and whether authentication is possible.
 * OnFirstActivation binds the delegate's current and default statuses into the container;
 * WhenActivated derives Status, IsStatusChanged and WarningMessage from it. The picker command
 * writes the chosen status back into the container, and save passes the container and Note to the
 * delegate before leaving the screen.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Business.Contract.Model;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using ApplicationService.Contract.Dialog;
using Business.Contract.Service.Permission.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using EntitySynchronizer.Contract.Entity;
using Humanizer;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Service.AuthenticatedOperation;
using Presentation.Extension;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Picker;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Presentation.Resources.i18n;

namespace Presentation.ViewModel.Issue
{
    public partial class AddIssueStatusViewModel : ActivableBaseViewModel
    {
        #region Fields

        private readonly INavigationService _navigationService;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        /// <summary>
        /// Builds the picker from the filtered option list and picker options (title and
        /// search-text subject); only the edit-status command calls it.
        /// </summary>
        private readonly Func<ReadOnlyObservableCollection<IssueStatusOption>, PickerViewModel.PickerOptions?, PickerViewModel<IssueStatusOption>> _statusPickerViewModelFactory;
        private readonly IAddIssueStatusViewModelDelegate _addIssueStatusViewModelDelegate;
        /// <summary>
        /// Shared state read by the delegate as permission context and save state; watched by the
        /// derived properties below.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveCommand<Unit, Unit> _saveCommand;
        private readonly ReactiveCommand<Unit, Unit> _editStatusCommand;
        private readonly ReactiveCommand<Unit, Unit> _clearNoteCommand;

        #endregion

        #region Constructors

        public AddIssueStatusViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            Func<ReadOnlyObservableCollection<IssueStatusOption>, PickerViewModel.PickerOptions?, PickerViewModel<IssueStatusOption>> statusPickerViewModelFactory,
            IAddIssueStatusViewModelDelegate addIssueStatusViewModelDelegate)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            statusPickerViewModelFactory.AssertNotNull(nameof(statusPickerViewModelFactory));
            addIssueStatusViewModelDelegate.AssertNotNull(nameof(addIssueStatusViewModelDelegate));

            this._navigationService = navigationService;
            this._dialogService = dialogService;
            this._dialogConfigurationFactory = dialogConfigurationFactory;
            this._statusPickerViewModelFactory = statusPickerViewModelFactory;
            this._addIssueStatusViewModelDelegate = addIssueStatusViewModelDelegate;

            // DisposeWith ties the container's lifetime to the view model's own Disposables.
            this._propertyIsolationContainer = new PropertyIsolationContainer().DisposeWith(Disposables);

            // Cancel asks for confirmation first and pops the navigation stack only when the
            // clicked button's Id is "ok".
            this._cancelCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                this.EventTracker.UserEvent("Discard");

                var result = await this._dialogService.ShowAsync(this._dialogConfigurationFactory.CreateAreYouSureConfirmationDialog());

                // The null-conditional means a dialog closed with no ButtonClicked compares null
                // to "ok" and returns, leaving the screen open.
                if (result.ButtonClicked?.Id != "ok") return;

                await this._navigationService.PopNavigationStackAsync();
            });

            // The delegate's can-save stream is built only once the view model is first activated,
            // from the same state stream that drives the warning message, and observed on the main
            // thread.
            var canSave = this.DeferObservableSubscriptionToFirstActivation(
                () =>
                {
                    return this._addIssueStatusViewModelDelegate.ObserveCanSave(ObserveAddIssueState());
                },
                default,
                this.SchedulerProvider.MainThreadScheduler);

            // The delegate saves first; navigation is attempted only if SaveAsync returns without
            // throwing, so a failed save keeps the user on the screen.
            this._saveCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                this.EventTracker.UserEvent("Save");

                await this._addIssueStatusViewModelDelegate.SaveAsync(
                    this._propertyIsolationContainer,
                    Note);

                try
                {
                    await this._navigationService.PopNavigationStackAsync();
                }
                catch (OperationCanceledException ex)
                {
                    Logger.Error(ex);
                }
            }, canSave)
            .HandleException(this, true, ex =>
            {
                if (ex is AuthenticationFailedException)
                {
                    return Presentation.Resources.i18n.Strings.ConfirmUserIdentityAuthenticationFailedErrorMessage;
                }

                return Presentation.Resources.i18n.Strings.GeneralErrorMessage;
            });

            // Builds a temporary filtered and sorted list of statuses, shows the picker modally
            // and waits for its first action.
            this._editStatusCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                this.EventTracker.UserEvent("Change issue status");

                // `using var` disposes both subscriptions when the lambda returns, after the
                // picker has answered, so the list stops updating once it is no longer shown.
                using var compositeDisposables = new CompositeDisposable();

                // Starting at the empty string lets the filter pass every status until the picker
                // pushes search text into this subject.
                var searchTextSubject = new BehaviorSubject<string>(string.Empty);

                this._addIssueStatusViewModelDelegate.ObserveAvailableIssueStatuses()
                    .BindToSourceList(out var statuses)
                    .Subscribe()
                    .DisposeWith(compositeDisposables);

                // Each status is wrapped as an option, kept if its title contains the search text
                // case-insensitively, and sorted ascending by Sort. Example: text "prog" keeps a
                // status titled "In Progress" and drops "Open".
                statuses.Connect()
                    .Transform(s => new IssueStatusOption(s))
                    .Filter(searchTextSubject.Select<string, Func<IssueStatusOption, bool>>((string filterText) =>
                    {
                        return (IssueStatusOption o) => String.IsNullOrEmpty(filterText) || o.Option.Title.Contains(filterText, StringComparison.OrdinalIgnoreCase);
                    }))
                    .Sort(SortExpressionComparer<IssueStatusOption>.Ascending(c => c.Option.Sort))
                    .ObserveOn(this.SchedulerProvider.MainThreadScheduler)
                    .Bind(out var filteredStatuses)
                    .Subscribe()
                    .DisposeWith(compositeDisposables);

                var vm = this._statusPickerViewModelFactory(
                    filteredStatuses,
                    PickerViewModel.PickerOptions.From(
                        Strings.AddIssueStatusStatusPickerTitle,
                        searchTextSubject));

                await this._navigationService.PresentModalAsync(vm);

                // Only the first action is awaited; any action other than Set leaves the current
                // selection unchanged.
                var result = await vm.ActionObservable.Take(1).FirstAsync();

                if (result.Action == DataInputResultAction.Set)
                {
                    // Setting SelectedIssueStatus re-triggers the Status, IsStatusChanged and
                    // state streams.
                    this._propertyIsolationContainer.SelectedIssueStatus = result.Value.Option;
                }
            });

            // Enabled only while Note is non-empty; clearing sets it to an empty string, not null.
            this._clearNoteCommand = ReactiveCommand.Create(() =>
            {
                this.EventTracker.UserEvent("Clear note");

                this.Note = "";
            }, this.WhenAnyValue(x => x.Note).Select(t => !String.IsNullOrEmpty(t)));
        }

        #endregion

        #region ViewModel State

        [Reactive]
        public string Status { get; private set; }

        [Reactive]
        public string Note { get; set; }

        [Reactive]
        public bool IsStatusChanged { get; private set; }

        [Reactive]
        public InformativeMessage WarningMessage { get; private set; }

        public ReactiveCommand<Unit, Unit> EditStatusCommand => this._editStatusCommand;

        public ReactiveCommand<Unit, Unit> ClearNoteCommand => this._clearNoteCommand;

        public ReactiveCommand<Unit, Unit> CancelCommand => this._cancelCommand;

        public ReactiveCommand<Unit, Unit> SaveCommand => this._saveCommand;

        /// <summary>
        /// Error when the delegate requires the check, Warning when it does not but a status is
        /// selected, DontCare otherwise. Unknown is also the container's initial value, before the
        /// first combined result.
        /// </summary>
        private enum MandatoryFieldsFillingCheckingLevel
        {
            Unknown,
            DontCare,
            Warning,
            Error,
        }

        /// <summary>
        /// Passed or Failed come from the delegate's filled-in stream; Unknown covers any other
        /// input and the initial value.
        /// </summary>
        private enum MandatoryFieldsFillingCheckingResult
        {
            Unknown,
            Passed,
            Failed,
        }

        /// <summary>
        /// These bindings go into the view model's Disposables, not the per-activation set, so they
        /// survive deactivation and are set up once.
        /// </summary>
        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            this._addIssueStatusViewModelDelegate.ObserveCurrentIssueStatus()
                .BindTo(this, t => t._propertyIsolationContainer.CurrentIssueStatus)
                .DisposeWith(Disposables);

            // Every value the default-status stream emits replaces the selection, including one
            // chosen in the picker.
            this._addIssueStatusViewModelDelegate.ObserveDefaultIssueStatus()
                .BindTo(this, t => t._propertyIsolationContainer.SelectedIssueStatus)
                .DisposeWith(Disposables);
        }

        /// <summary>
        /// Everything bound here is disposed with the per-activation disposables and rebuilt on the
        /// next activation.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            this.WhenAnyValue(x => x._propertyIsolationContainer.CurrentIssueStatus, x => x._propertyIsolationContainer.SelectedIssueStatus)
                .Select(x => x.Item1 != null && x.Item2 != null && x.Item1.Id != x.Item2.Id)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.IsStatusChanged)
                .DisposeWith(disposables);

            this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedIssueStatus)
                .Select(o => o?.Title)
                .ObserveOn(this.SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Status)
                .DisposeWith(disposables);

            // Emits the container each time the current or selected status changes; both delegate
            // streams below are built from it.
            var state = ObserveAddIssueState();

            var addIssueStateObservable = this._addIssueStatusViewModelDelegate.ObserveMandatoryFieldCheckingIsRequired(state);
            var mandatoryFieldsAreFilled = this._addIssueStatusViewModelDelegate.ObserveMandatoryFieldAreFilledIn(state);

            // Level and result are computed on the task pool, then written into the container on
            // the main thread.
            state
                .CombineLatest(
                    addIssueStateObservable,
                    mandatoryFieldsAreFilled)
                .ObserveOn(this.SchedulerProvider.TaskPoolScheduler)
                .Select(x =>
                {
                    var (state, mandatoryFieldCheckingIsRequired, mandatoryFieldsAreFilled) = x;

                    // Example: checking not required and a status selected gives Warning; with
                    // fields not filled in, the result is Failed.
                    var level = mandatoryFieldCheckingIsRequired switch
                    {
                        true => MandatoryFieldsFillingCheckingLevel.Error,
                        false when (state.SelectedIssueStatus is not null) => MandatoryFieldsFillingCheckingLevel.Warning,
                        false => MandatoryFieldsFillingCheckingLevel.DontCare,
                        _ => MandatoryFieldsFillingCheckingLevel.Unknown,
                    };

                    var result = mandatoryFieldsAreFilled switch
                    {
                        true => MandatoryFieldsFillingCheckingResult.Passed,
                        false => MandatoryFieldsFillingCheckingResult.Failed,
                        _ => MandatoryFieldsFillingCheckingResult.Unknown,
                    };

                    return (level, result);
                })
                .ObserveOn(this.SchedulerProvider.MainThreadScheduler)
                .Subscribe(x =>
                {
                    var (level, result) = x;

                    this._propertyIsolationContainer.MandatoryFieldsFillingCheckingLevel = level;
                    this._propertyIsolationContainer.MandatoryFieldsFillingCheckingResult = result;
                })
                .DisposeWith(disposables);

            // Rules are checked in order and the first match wins: DontCare or Passed gives no
            // message, any Unknown gives the info message, Warning with Failed a warning, Error
            // with Failed an error. Example: Error with Passed yields null, because Passed is
            // tested first.
            var warningMessage = this.WhenAnyValue(
                    x => x._propertyIsolationContainer.MandatoryFieldsFillingCheckingLevel,
                    x => x._propertyIsolationContainer.MandatoryFieldsFillingCheckingResult,
                    (level, result) => new { Level = level, Result = result })
                .ObserveOn(this.SchedulerProvider.TaskPoolScheduler)
                .Do(x =>
                {
                    Logger.Trace($"Warning message params: [Level: {x.Level}, Result: {x.Result}]");
                })
                .Select(x =>
                {
                    if (x.Level == MandatoryFieldsFillingCheckingLevel.DontCare || x.Result == MandatoryFieldsFillingCheckingResult.Passed)
                    {
                        return default(InformativeMessage?);
                    }

                    if (x.Level == MandatoryFieldsFillingCheckingLevel.Unknown || x.Result == MandatoryFieldsFillingCheckingResult.Unknown)
                    {
                        return InformativeMessage.Info(Strings.IssueChangeIssueStatusMandatoryFieldsCheckingMessage);
                    }

                    if (x.Level == MandatoryFieldsFillingCheckingLevel.Warning && x.Result == MandatoryFieldsFillingCheckingResult.Failed)
                    {
                        return InformativeMessage.Warning(Strings.IssueChangeIssueStatusMandatoryFieldsWarningMessage);
                    }

                    if (x.Level == MandatoryFieldsFillingCheckingLevel.Error && x.Result == MandatoryFieldsFillingCheckingResult.Failed)
                    {
                        return InformativeMessage.Error(Strings.IssueChangeIssueStatusMandatoryFieldsErrorMessage);
                    }

                    return default;
                });

            var canAuthenticate = this._addIssueStatusViewModelDelegate.ObserveCanAuthenticate(state);

            // When authentication is unavailable and the status has changed, the
            // device-not-configured error replaces whatever mandatory-field message would show.
            warningMessage
                .CombineLatest(canAuthenticate, this.WhenAnyValue(x => x.IsStatusChanged), (message, isAuthenticationAvailable, isStatusChanged) =>
                {
                    if (isAuthenticationAvailable == false && isStatusChanged)
                    {
                        return InformativeMessage.Error(Strings.ConfirmUserIdentityDeviceNotConfiguredErrorMessage);
                    }

                    return message;
                })
                .ObserveOn(this.SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.WarningMessage)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Emits the same container instance on each change of the two statuses; consumers read the
        /// current values from it. Each call creates a separate stream.
        /// </summary>
        private IObservable<IAddIssueStatusState> ObserveAddIssueState()
        {
            return this.WhenAnyValue(x => x._propertyIsolationContainer.CurrentIssueStatus, x => x._propertyIsolationContainer.SelectedIssueStatus)
                .Select(_ => this._propertyIsolationContainer);
        }

        #endregion

        #region Property Isolation Container

        /// <summary>
        /// One object implements several interfaces so it can be given to the delegate as
        /// permission context, isolated state and save input without copying values.
        /// </summary>
        private class PropertyIsolationContainer : DisposableReactiveObject, IPropertyIsolationContainer, IIssueOptionPermissionContext, IAddIssueStatusState
        {
            [Reactive]
            public IIssueStatus? CurrentIssueStatus { get; set; }

            [Reactive]
            public IIssueStatus? SelectedIssueStatus { get; set; }

            [Reactive]
            public MandatoryFieldsFillingCheckingLevel MandatoryFieldsFillingCheckingLevel { get; set; }

            [Reactive]
            public MandatoryFieldsFillingCheckingResult MandatoryFieldsFillingCheckingResult { get; set; }
        }

        #endregion

        public partial class IssueStatusOption : ReactiveObject, IOptionViewModel
        {
            /// <summary>
            /// Wraps a status for the picker: Id and Text come from the status, and Option exposes
            /// it to the filter, the sort and the command that stores the selection.
            /// </summary>
            private readonly IIssueStatus _issueStatus;

            public IssueStatusOption(IIssueStatus issueStatus)
            {
                this._issueStatus = issueStatus;
            }

            public string Id => this._issueStatus.Id;

            public string Text => this._issueStatus.Title;

            internal IIssueStatus Option => this._issueStatus;

            public override string ToString()
            {
                // Defers to the wrapped status's ToString; the null-forgiving operator asserts a
                // non-null result.
                return this.Option.ToString()!;
            }
        }
    }
}
