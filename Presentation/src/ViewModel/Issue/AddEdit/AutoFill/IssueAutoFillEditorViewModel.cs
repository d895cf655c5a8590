/*
 * Drives a screen that copies field values from an existing issue into the edit fields of another
 * issue. The constructor stores its inputs, sets up a lazily built field collection with a loading
 * flag, and creates the three commands. The field list is built on the first read of Fields from
 * the delegate's stream of field view models, then filtered by AllFieldsShown and sorted. Save
 * asks each shown field to copy its value and emits the matching edit fields through the
 * completion observer. Cancel emits an empty sequence; the title is bound on activation.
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
using Business.Contract.Model.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using Presentation.ViewModel.Issue.AddEdit.Field;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill
{
    public class IssueAutoFillEditorViewModel : ActivableBaseViewModel
    {
        private readonly IIssueAutoFillEditorViewModelDelegate _issueAutoFillEditorViewModelDelegate;
        private readonly IEnumerable<BaseIssueEditFieldViewModel> _issueFields;
        private readonly IIssue _issueToCopyFrom;
        /// <summary>
        /// Built by InitFields the first time Fields is read, not in the constructor.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<BaseIssueAutoFillFieldViewModel>> _lazyAutoFillFields;
        /// <summary>
        /// Receives one OnNext per save or cancel. Nothing here calls OnCompleted on it.
        /// </summary>
        private readonly IObserver<IEnumerable<BaseIssueEditFieldViewModel>> _completionObserver;

        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveCommand<Unit, Unit> _saveCommand;
        private readonly ReactiveCommand<bool, Unit> _setIsAllFieldsShownCommand;

        public IssueAutoFillEditorViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueAutoFillEditorViewModelDelegate issueAutoFillEditorViewModelDelegate,
            IEnumerable<BaseIssueEditFieldViewModel> issueFields,
            IIssue issueToCopyFrom,
            IObserver<IEnumerable<BaseIssueEditFieldViewModel>> completionObserver
        )
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            issueFields.AssertNotNull(nameof(issueFields));
            issueToCopyFrom.AssertNotNull(nameof(issueToCopyFrom));
            completionObserver.AssertNotNull(nameof(completionObserver));

            _issueAutoFillEditorViewModelDelegate = issueAutoFillEditorViewModelDelegate;
            _issueFields = issueFields;
            _issueToCopyFrom = issueToCopyFrom;
            _completionObserver = completionObserver;

            (var lazyAutoFillFields, var isLoadingAsync) = this.CreateLazyReadOnlyObservableCollection<BaseIssueAutoFillFieldViewModel>(InitFields);

            _lazyAutoFillFields = lazyAutoFillFields;

            // StartWith(true) makes IsLoading true from construction until a false arrives, even
            // before Fields is first read. Updates are marshalled to the main thread for binding.
            isLoadingAsync
                .StartWith(true)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.IsLoading)
                .DisposeWith(Disposables);

            // Changing AllFieldsShown produces a new predicate through WhenAnyValue in InitFields,
            // which re-filters the shown fields.
            _setIsAllFieldsShownCommand = ReactiveCommand
                .Create((bool showAll) =>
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
                    })
                .HandleException(this);

            _cancelCommand = ReactiveCommand
                .Create(
                    () =>
                    {
                        EventTracker.UserEvent("Back");
                        // Cancel reports an empty result instead of completing, so the subscriber
                        // sees that nothing was copied.
                        _completionObserver.OnNext(Enumerable.Empty<BaseIssueEditFieldViewModel>());
                    })
                .HandleException(this);

            _saveCommand = ReactiveCommand
                .CreateFromTask(
                    async () =>
                    {
                        EventTracker.UserEvent("Save");
                        var autoFilledFields = new List<BaseIssueEditFieldViewModel>();
                        // ToDictionary throws if two edit fields share a template Id; it gives
                        // constant-time lookup below.
                        var fieldIndexedByFieldTemplateId = _issueFields.ToDictionary(vm => vm.IssueFieldTemplate.Id);
                        // Only the currently shown, filtered fields are visited. Reading Fields
                        // here builds the collection if it does not yet exist.
                        foreach (var field in Fields)
                        {
                            // Awaits run one at a time, and the lookup happens only after a
                            // successful copy. For example, A copied with a match, B not copied,
                            // and C copied without a match yields just A's edit field.
                            if (await field.TrySetCopiedValueAsync() && fieldIndexedByFieldTemplateId.TryGetValue(field.IssueFieldTemplate.Id, out var autoFilledField))
                            {
                                autoFilledFields.Add(autoFilledField);
                            }
                        }
                        _completionObserver.OnNext(autoFilledFields);
                    }
                )
                .HandleException(this);
        }


        [Reactive] public string Title { get; private set; }
        [Reactive] public bool IsLoading { get; private set; }
        [Reactive] public bool AllFieldsShown { get; private set; }



        public ReadOnlyObservableCollection<BaseIssueAutoFillFieldViewModel> Fields => _lazyAutoFillFields.Value;
        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;
        public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;
        public ReactiveCommand<bool, Unit> SetIsAllFieldsShownCommand => _setIsAllFieldsShownCommand;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The title re-renders whenever the source issue's subcategory title changes, for as
            // long as the view model is active.
            this.WhenAnyValue(x => x._issueToCopyFrom.IssueTemplate.Subcategory.Title)
                .Select(title => string.Format(Strings.IssueAutoFillIssueEditorViewTitle, title))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Title)
                .DisposeWith(disposables);
        }

        private ReadOnlyObservableCollection<BaseIssueAutoFillFieldViewModel> InitFields(IObserver<bool> loadingObserver)
        {
            // Marks loading before any field arrives.
            loadingObserver.OnNext(true);

            // Emits a new predicate for each AllFieldsShown value. With true every field passes;
            // with false a field passes only if IsEditable is true.
            var showOrFilter =
                this
                    .WhenAnyValue(x => x.AllFieldsShown)
                    .Select(allShown => new System.Func<BaseIssueAutoFillFieldViewModel, bool>(vm => allShown || vm.IsEditable));

            // DisposeMany disposes field view models once they are removed, and BindToSourceList
            // mirrors the delegate's changes into fieldsSourceList.
            _issueAutoFillEditorViewModelDelegate
                .ObserveIssueAutoFillFieldViewModels(_issueFields, _issueToCopyFrom)
                .DisposeMany()
                .BindToSourceList(out var fieldsSourceList)
                .Subscribe()
                .DisposeWith(Disposables);

            // AutoRefresh re-runs the filter when a field's IsEditable changes, throttled to 250
            // ms. Each change set also sends false to the loading observer about 50 ms later.
            // ObserveOn precedes Bind, so the bound collection is changed only on the main thread.
            fieldsSourceList
                .Connect()
                .AutoRefresh(vm => vm.IsEditable, propertyChangeThrottle: TimeSpan.FromMilliseconds(250))
                .Do(_ => Observable.Return(false).Throttle(TimeSpan.FromMilliseconds(50)).Subscribe(loadingObserver))
                .Filter(showOrFilter)
                .Sort(SortExpressionComparer<BaseIssueAutoFillFieldViewModel>.Ascending(f => f.Sort))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var items)
                .Subscribe()
                .DisposeWith(Disposables);

            // This is the bound, filtered and sorted view that Fields exposes.
            return items;
        }

    }
}
