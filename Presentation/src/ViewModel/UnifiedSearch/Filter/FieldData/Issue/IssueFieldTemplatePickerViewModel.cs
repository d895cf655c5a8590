/*
 * Lists the published issue templates whose code matches the given code, newest first, and lists
 * the field templates of whichever template is selected, so the user can pick a field template.
 * Two SourceLists feed the read-only collections the view binds to, and both are bound on the main
 * thread scheduler. Changing a template's IsSelected triggers a reload of the field list, and the
 * selection logic below marks one template at a time. The picked field template goes out through
 * the injected observer, and cancelling completes that observer, so the caller receives the result
 * only through it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue
{
    public class IssueFieldTemplatePickerViewModel : BaseViewModel
    {
        private readonly IIssueService _issueService;
        private readonly IIssueFieldService _issueFieldService;
        /// <summary>
        /// Factories that wrap domain objects in child view models; they are called inside the
        /// SourceList Edit callbacks below.
        /// </summary>
        private readonly Func<IIssueTemplate, IssueTemplateViewModel> _issueTemplateViewModelFactory;
        private readonly Func<IIssueFieldTemplate, IssueFieldTemplateViewModel> _issueFieldTemplateViewModelFactory;
        /// <summary>
        /// Supplied by the caller: it gets OnNext for each field-template pick and OnCompleted on
        /// cancel.
        /// </summary>
        private readonly IObserver<IssueFieldTemplateViewModel> _selectedFieldTemplateObserver;
        /// <summary>
        /// Only templates whose Code equals this value, and which are published, are listed.
        /// </summary>
        private readonly string _issueTemplateCode;
        /// <summary>
        /// Id of the template to preselect; when it is null, empty or not found, the first template
        /// in sorted order is used instead.
        /// </summary>
        private readonly string _selectedIssueTemplateId;

        private readonly ReadOnlyObservableCollection<IssueTemplateViewModel> _readOnlyIssueTemplates;
        private readonly ReadOnlyObservableCollection<IssueFieldTemplateViewModel> _readOnlyIssueFieldTemplates;
        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveCommand<IssueTemplateViewModel, Unit> _selectIssueTemplateCommand;
        private readonly ReactiveCommand<IssueFieldTemplateViewModel, Unit> _selectIssueFieldTemplateCommand;

        public IssueFieldTemplatePickerViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueService issueService,
            IIssueFieldService issueFieldService,
            Func<IIssueTemplate, IssueTemplateViewModel> issueTemplateViewModelFactory,
            Func<IIssueFieldTemplate, IssueFieldTemplateViewModel> issueFieldTemplateViewModelFactory,
            IObserver<IssueFieldTemplateViewModel> selectedFieldTemplateObserver,
            string issueTemplateCode,
            string selectedIssueTemplateId
        ) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            issueFieldService.AssertNotNull(nameof(issueFieldService));
            issueTemplateViewModelFactory.AssertNotNull(nameof(issueTemplateViewModelFactory));
            issueFieldTemplateViewModelFactory.AssertNotNull(nameof(issueFieldTemplateViewModelFactory));
            issueTemplateCode.AssertNotNull(nameof(issueTemplateCode));

            _issueService = issueService;
            _issueFieldService = issueFieldService;
            _issueTemplateViewModelFactory = issueTemplateViewModelFactory;
            _issueFieldTemplateViewModelFactory = issueFieldTemplateViewModelFactory;
            _selectedFieldTemplateObserver = selectedFieldTemplateObserver;
            _issueTemplateCode = issueTemplateCode;
            _selectedIssueTemplateId = selectedIssueTemplateId;

            // Local sources written only by the subscriptions below; the view sees them only
            // through the two read-only collections.
            var issueTemplateSourceList = new SourceList<IssueTemplateViewModel>();
            var issueFieldTemplateSourceList = new SourceList<IssueFieldTemplateViewModel>();

            // The task becomes an observable so its subscription is disposed with the view model;
            // each result replaces the whole template list.
            _issueService
                .GetAllIssueTemplateInfoAsync()
                .ToObservable()
                .Subscribe(templates =>
                {
                    issueTemplateSourceList
                        .Edit(l =>
                        {
                            // Clear and AddRange run in one Edit, so subscribers get a single
                            // change set and a reload replaces the list instead of appending to
                            // it.
                            l.Clear();
                            l.AddRange(templates
                                .Where(agg => agg.IssueTemplate.Code == _issueTemplateCode
                                              && agg.IssueTemplate.IsPublished)
                                .Select(agg => _issueTemplateViewModelFactory(agg.IssueTemplate)));
                        });
                }, _ =>
                {
                    // If loading fails, the template list stays as it is.
                })
                .DisposeWith(Disposables);

            // Sorted by ReceivedDate descending, with ties broken by CreatedDate descending: of
            // two templates received on the same date, the one created later comes first.
            issueTemplateSourceList
                .Connect()
                .Sort(SortExpressionComparer<IssueTemplateViewModel>
                    .Descending(vm => vm.IssueTemplate.ReceivedDate)
                    .ThenByDescending(vm => vm.IssueTemplate.CreatedDate))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _readOnlyIssueTemplates)
                .Subscribe(_ =>
                {
                    // Runs after every change set but only picks a default when nothing is
                    // selected, so an existing selection is not overwritten.
                    if (_readOnlyIssueTemplates
                        .All(t => !t.IsSelected))
                    {
                        // Example: with a preselect id of "B" and B in the list, B is selected;
                        // with an empty id or no match, the first item, the most recently received
                        // one, is selected.
                        var selectedIssueTemplateVM =
                            !string.IsNullOrEmpty(_selectedIssueTemplateId)
                                ? _readOnlyIssueTemplates
                                    .FirstOrDefault(t => t.IssueTemplate.Id == _selectedIssueTemplateId)
                                : null;
                        selectedIssueTemplateVM ??= _readOnlyIssueTemplates
                            .FirstOrDefault();

                        selectedIssueTemplateVM.IsSelected = true;
                    }
                })
                .DisposeWith(Disposables);

            // A second pipeline on the same source. StartWithEmpty gives an initial empty
            // emission, which returns at once because nothing is selected. AutoRefresh re-emits
            // when any item's IsSelected changes and buffers those changes for 200 ms, so the
            // select command's burst (all false, then one true) arrives as one refresh.
            issueTemplateSourceList
                .Connect()
                .StartWithEmpty()
                .AutoRefresh(vm => vm.IsSelected, propertyChangeThrottle: TimeSpan.FromMilliseconds(200))
                .ToCollection()
                .Subscribe(c =>
                {
                    // If several are selected, the first one in source order wins; with none
                    // selected, the field list is left unchanged.
                    var selectedTemplate = c.FirstOrDefault(vm => vm.IsSelected);
                    if (selectedTemplate == null) return;

                    _issueFieldService
                        .GetIssueFieldTemplatesAsync(selectedTemplate.IssueTemplate)
                        .ToObservable()
                        .Subscribe(issueFieldTemplates =>
                        {
                            issueFieldTemplateSourceList
                                .Edit(l =>
                                {
                                    l.Clear();
                                    // Fields with an Unknown content type are dropped and the rest
                                    // are ordered by FieldBox.Sort ascending.
                                    l.AddRange(issueFieldTemplates
                                        .Where(ft => ft.ContentType != IssueFieldTemplateContentType.Unknown)
                                        .OrderBy(ft => ft.FieldBox.Sort)
                                        .Select(_issueFieldTemplateViewModelFactory));
                                });
                        });
                })
                .DisposeWith(Disposables);

            // Only binds the field list; the empty Subscribe keeps the pipeline alive until the
            // view model's Disposables are disposed.
            issueFieldTemplateSourceList
                .Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _readOnlyIssueFieldTemplates)
                .Subscribe()
                .DisposeWith(Disposables);

            // Completing the observer tells the caller that the picker was closed.
            _cancelCommand = ReactiveCommand.Create(() =>
            {
                EventTracker.UserEvent("Back");
                _selectedFieldTemplateObserver.OnCompleted();
            });

            _selectIssueTemplateCommand = ReactiveCommand.Create<IssueTemplateViewModel>(issueTemplateVM =>
            {
                EventTracker.UserEvent("Change issue template");

                // A null argument or the already-selected template changes nothing, so no field
                // reload follows, although the user event was still tracked.
                if (issueTemplateVM == null ||
                    issueTemplateVM.IsSelected) return;

                // All templates are cleared first so that only the new one stays selected; the
                // IsSelected changes then reach the AutoRefresh pipeline, which loads its fields.
                foreach (var template in _readOnlyIssueTemplates)
                {
                    template.IsSelected = false;
                }

                issueTemplateVM.IsSelected = true;
            });

            _selectIssueFieldTemplateCommand = ReactiveCommand.Create<IssueFieldTemplateViewModel>(issueFieldTemplateVM =>
            {
                EventTracker.UserEvent("Change issue field template");
                // Each pick is forwarded without completing the observer, so the caller decides
                // when the picker ends.
                _selectedFieldTemplateObserver.OnNext(issueFieldTemplateVM);
            });
        }

        public ReadOnlyObservableCollection<IssueTemplateViewModel> IssueTemplates => _readOnlyIssueTemplates;

        public ReadOnlyObservableCollection<IssueFieldTemplateViewModel> IssueFieldTemplates => _readOnlyIssueFieldTemplates;

        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        public ReactiveCommand<IssueTemplateViewModel, Unit> SelectIssueTemplateCommand => _selectIssueTemplateCommand;

        public ReactiveCommand<IssueFieldTemplateViewModel, Unit> SelectIssueFieldTemplateCommand => _selectIssueFieldTemplateCommand;
    }
}
