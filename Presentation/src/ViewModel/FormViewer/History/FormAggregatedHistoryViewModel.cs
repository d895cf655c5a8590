/*
 * Aggregated form history screen: it turns history snapshots into a list of aggregated items,
 * keeps one of them selected, and shows it in a control whose kind follows the form's control
 * mode. Snapshots arrive through OnSnapshotLoaded, are rebuilt into a source list, and are bound
 * to AggregatedItems on the main thread, where each activation picks a default selection. Control
 * settings from the form viewer delegate set FormViewerControlMode, which drives a factory that
 * builds the control. Each new control replaces and disposes the previous one and is shown the
 * current selection. The reload command and the control's rendering errors connect the screen with
 * that control.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ApplicationService.Contract.Navigation;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.FormViewer.History.Control;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.History
{
    public class FormAggregatedHistoryViewModel : BaseFormHistoryViewModel
    {
        /// <summary>
        /// Writable side of the items; only OnSnapshotLoaded changes it, and AggregatedItems is its
        /// bound copy on the main thread.
        /// </summary>
        readonly SourceList<IAggregatedItemHistoryViewModel> _itemSourceList;
        /// <summary>
        /// Passed to every control the factory builds as its reload signal, and fed by
        /// ReloadFormViewerCommand.
        /// </summary>
        readonly ISubject<Unit> _reloadFormViewerSubject;
        readonly ReadOnlyObservableCollection<IAggregatedItemHistoryViewModel> _readOnlyItems;

        readonly IFormAggregatedHistoryViewModelDelegate _formAggregatedHistoryViewModelDelegate;
        readonly IFormViewerDelegate _formViewerDelegate;
        readonly IFormAggregatedHistoryErrorHandler _formAggregatedHistoryErrorHandler;
        readonly Func<IFormContext, FormViewerControlMode, IObservable<Unit>, BaseFormHistoryControlViewModel> _formHistoryControlViewModelFactory;

        readonly ReactiveCommand<FormViewerControlMode, Unit> _setFormViewerControlModeCommand;
        readonly ReactiveCommand<Unit, Unit> _reloadFormViewerCommand;

        public FormAggregatedHistoryViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, IFormContext formContext, IConstantProvider constantProvider, INavigationService navigationService, IFormHistoryService formHistoryService, IFormAggregatedHistoryViewModelDelegate formAggregatedHistoryViewModelDelegate, IFormViewerDelegate formViewerDelegate, IFormAggregatedHistoryErrorHandler formAggregatedHistoryErrorHandler,Func<IFormContext, FormViewerControlMode, IObservable<Unit>, BaseFormHistoryControlViewModel> formHistoryControlViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker, formContext, constantProvider, navigationService, formHistoryService)
        {
            formAggregatedHistoryViewModelDelegate.AssertNotNull(nameof(formAggregatedHistoryViewModelDelegate));
            formViewerDelegate.AssertNotNull(nameof(formViewerDelegate));
            formAggregatedHistoryErrorHandler.AssertNotNull(nameof(formAggregatedHistoryErrorHandler));
            formHistoryControlViewModelFactory.AssertNotNull(nameof(formHistoryControlViewModelFactory));

            _formAggregatedHistoryViewModelDelegate = formAggregatedHistoryViewModelDelegate;
            _formViewerDelegate = formViewerDelegate;
            _formAggregatedHistoryErrorHandler = formAggregatedHistoryErrorHandler;
            _formHistoryControlViewModelFactory = formHistoryControlViewModelFactory;

            _itemSourceList = new SourceList<IAggregatedItemHistoryViewModel>();
            _reloadFormViewerSubject = new Subject<Unit>();

            // Bind fills _readOnlyItems through its out parameter, so this must run in the
            // constructor to set the readonly field; ObserveOn keeps updates to the view-bound
            // collection on the main thread.
            _itemSourceList.Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _readOnlyItems)
                .Subscribe()
                .DisposeWith(Disposables);

            // WhenAnyObservable follows the current control and switches to its rendering errors
            // whenever FormViewerControlViewModel is replaced, so the handler receives errors from
            // the newest control.
            this.WhenAnyObservable(x => x.FormViewerControlViewModel.RenderingExceptionObservable)
                .Subscribe(ex =>
                {
                    _formAggregatedHistoryErrorHandler.HandleRenderingException(this, ex);
                })
                .DisposeWith(Disposables);

            _setFormViewerControlModeCommand = ReactiveCommand.Create<FormViewerControlMode>(mode =>
                {
                    EventTracker.UserEvent($"Setting FormViewer control mode to: {mode}");

                    // The mode is only requested here; FormViewerControlMode changes when the
                    // delegate's control settings stream emits the new value, which is bound in
                    // OnFirstActivation.
                    _formViewerDelegate.TryChangeControlMode(Context?.Form, mode);
                }
            );

            _reloadFormViewerCommand = ReactiveCommand.Create(() =>
            {
                EventTracker.UserEvent($"Reloading FormViewer");
                _reloadFormViewerSubject.OnNext(Unit.Default);
            });
        }

        /// <summary>
        /// Set by the view and by the default-selection logic in WhenActivated; each change is
        /// pushed to the current control.
        /// </summary>
        [Reactive]
        public IAggregatedItemHistoryViewModel SelectedItem { get; set; }

        [Reactive]
        public FormViewerControlMode FormViewerControlMode
        {
            get;
            private set;
        }

        [Reactive]
        public BaseFormHistoryControlViewModel FormViewerControlViewModel
        {
            get;
            private set;
        }

        [Reactive]
        public InformativeMessage WarningMessage
        {
            get;
            internal set;
        }

        public ReadOnlyObservableCollection<IAggregatedItemHistoryViewModel> AggregatedItems
        {
            get
            {
                return _readOnlyItems;
            }
        }

        public ReactiveCommand<FormViewerControlMode, Unit> SetFormViewerControlModeCommand
        {
            get
            {
                return _setFormViewerControlModeCommand;
            }
        }

        public ReactiveCommand<Unit, Unit> ReloadFormViewerCommand
        {
            get
            {
                return _reloadFormViewerCommand;
            }
        }

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Each control settings value updates FormViewerControlMode on the main thread, and
            // the subscription below reacts to that change.
            _formViewerDelegate.GetControlSettings(Context.Form)
                .Select(s => s.ControlMode)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.FormViewerControlMode)
                .DisposeWith(Disposables);

            // Assigning a new control disposes the previous one, and disposing Disposables
            // disposes the last one.
            var controlSerialDisposable = new SerialDisposable().DisposeWith(Disposables);

            // None is skipped, so no control is built until a real mode arrives; WhenAnyValue also
            // emits the current mode at once.
            this.WhenAnyValue(x => x.FormViewerControlMode)
                .Where(x => x != FormViewerControlMode.None)
                .Subscribe(controlMode =>
                {
                    try
                    {
                        // The factory may return null, which the null checks below allow; the
                        // serial disposable then just disposes the old control.
                        FormViewerControlViewModel = _formHistoryControlViewModelFactory(Context, FormViewerControlMode, _reloadFormViewerSubject);

                        controlSerialDisposable.Disposable = FormViewerControlViewModel;

                        // Shows the current selection right away, so a new control does not stay
                        // empty until the next selection change.
                        FormViewerControlViewModel?.ShowAggregatedItemHistoryViewModel(SelectedItem);
                    }
                    catch (Exception ex)
                    {
                        // Errors from the factory or the first display are reported here, which
                        // keeps the subscription alive for later mode changes.
                        ErrorTracker.NotifyAndTrackError(ex);
                    }
                })
                .DisposeWith(Disposables);

            this.WhenAnyValue(x => x.SelectedItem)
                .Subscribe(selectedItem =>
                {
                    // Null selections are passed on as well, so the control can clear itself.
                    FormViewerControlViewModel?.ShowAggregatedItemHistoryViewModel(selectedItem);
                })
                .DisposeWith(Disposables);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Picks the newest group as the default selection, but only while nothing is selected
            // or the selection is no longer in the list, so a user's choice survives changes that
            // keep it; an empty list sets it to null.
            _itemSourceList.Connect()
                .ToCollection()
                .Where(items =>
                {
                    return SelectedItem == null || !items.Contains(SelectedItem);
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(items =>
                {
                    // For example, if B is selected and the list changes from A, B, C to A, C,
                    // then B is gone and C becomes selected; if the list is A, B, C and nothing is
                    // selected, C is picked.
                    SelectedItem = items.LastOrDefault();
                })
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Replaces the whole list on each snapshot list; Edit applies the clear and the additions
        /// as one change set, so subscribers never see the cleared interim state.
        /// </summary>
        protected override void OnSnapshotLoaded(System.Collections.Generic.IReadOnlyList<Business.Contract.Service.ItemHistory.IItemStateSnapshot<Business.Contract.Model.Form.FormStatus.IFormStatusHistory, Business.Contract.Model.Form.Field.IFormFieldHistory>> snapshots)
        {
            _itemSourceList.Edit(l =>
            {
                l.Clear();

                try
                {
                    // If building fails, the error is reported and the list stays empty, which,
                    // while the screen is activated, also sets the selection to null.
                    l.AddRange(_formAggregatedHistoryViewModelDelegate.BuildAggregatedItemHistoryViewModels(Context.Form, snapshots));
                }
                catch (Exception ex)
                {
                    ErrorTracker.NotifyAndTrackError(ex);
                }
            });
        }
    }
}
