/*
 * Shows the issues linked through a link field and offers commands to open, link and unlink them.
 * The constructor watches the wrapper's history stream, reads the linked issue ids from each
 * history value and searches for those issues, optionally narrowed to one subcategory. Each result
 * replaces the contents of a source list and updates a count-based Title. The source list is
 * transformed into disposable summary view models and bound to LinkedIssues on the main thread.
 * Linking goes through the link field service, with an existing-items or a new-items mode.
 * Unlinking goes through the wrapper's controller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Query;
using Common.Reactive.Contract.Provider;
using Business.Contract.Model.Category;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Search;
using DynamicData;
using Presentation.Contract.Context;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.Extension;
using Presentation.Extension.Entity.Category;
using Presentation.Extension.Entity.Issue;
using Presentation.Resources.i18n;
using Presentation.ViewModel;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.Issue.Summary;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.LinkField.ViewEdit
{
    public class ViewEditIssueLinkViewModel : BaseViewEditLinkViewModel
    {
        private readonly IIssueStatusService _issueStatusService;
        private readonly IIssueSearchService _issueSearchService;
        /// <summary>
        /// Called once per history emission, so every search starts from a fresh builder.
        /// </summary>
        private readonly Func<ISearchWithFieldFilterBuilder<IIssue>> _issueSearchWithFieldFilterBuilderFactory;
        private readonly Func<IIssueContext, IObservable<IIssueStatusHistory>, IssueSummaryViewModel> _issueSummaryViewModelFactory;
        private readonly Func<IIssueContext, IssueDetailViewModel.IssueDetailOptions?, IssueDetailViewModel> _issueDetailViewModelFactory;
        private readonly ILinkFieldService<LinkFieldWrapper> _linkFieldService;
        /// <summary>
        /// Optional; when null, no subcategory filter is added and the title uses the
        /// singular/plural wording instead of the subcategory wording.
        /// </summary>
        private readonly ISubcategory _subcategory;
        private readonly ReactiveCommand<IssueSummaryViewModel, Unit> _selectIssueCommand;
        private readonly ReactiveCommand<Unit, Unit> _linkNewIssuesCommand;
        private readonly ReactiveCommand<IssueSummaryViewModel, Unit> _removeIssueLinkCommand;

        /// <summary>
        /// Holds the latest search results; each result replaces the whole contents rather than
        /// merging.
        /// </summary>
        private readonly SourceList<IIssueAggregate> _issueSourceList;
        private readonly ReadOnlyObservableCollection<IssueSummaryViewModel> _readOnlyLinkedIssues;
        private readonly ReactiveCommand<Unit, Unit> _linkExistingIssuesCommand;

        public ViewEditIssueLinkViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IIssueStatusService issueStatusService,
            IIssueSearchService issueSearchService,
            Func<ISearchWithFieldFilterBuilder<IIssue>> issueSearchWithFieldFilterBuilderFactory,
            Func<IIssueContext, IObservable<IIssueStatusHistory>, IssueSummaryViewModel> issueSummaryViewModelFactory,
            Func<IIssueContext, IssueDetailViewModel.IssueDetailOptions?, IssueDetailViewModel> issueDetailViewModelFactory,
            ILinkFieldService<LinkFieldWrapper> linkFieldService,
            LinkFieldWrapper linkFieldWrapper,
            ISubcategory subcategory = null
            ) : base(logger, schedulerProvider, eventTracker, errorTracker, navigationService, linkFieldWrapper)
        {
            issueStatusService.AssertNotNull(nameof(issueStatusService));
            issueSearchService.AssertNotNull(nameof(issueSearchService));
            issueSearchWithFieldFilterBuilderFactory.AssertNotNull(nameof(issueSearchWithFieldFilterBuilderFactory));
            issueSummaryViewModelFactory.AssertNotNull(nameof(issueSummaryViewModelFactory));
            issueDetailViewModelFactory.AssertNotNull(nameof(issueDetailViewModelFactory));
            linkFieldService.AssertNotNull(nameof(linkFieldService));

            _issueStatusService = issueStatusService;
            _issueSearchService = issueSearchService;
            _issueSearchWithFieldFilterBuilderFactory = issueSearchWithFieldFilterBuilderFactory;
            _issueSummaryViewModelFactory = issueSummaryViewModelFactory;
            _issueDetailViewModelFactory = issueDetailViewModelFactory;
            _linkFieldService = linkFieldService;
            _subcategory = subcategory;


            _issueSourceList = new SourceList<IIssueAggregate>();
            
            // ReSharper disable once SimplifyLinqExpression
            this.WhenAnyObservable(x => x.LinkFieldWrapper.HistoryObservable)
                .Select(h => h?.Meta.IssueIds ?? Enumerable.Empty<string>())
                .Select(issueIds =>
                {
                    // With no ids, an empty result is emitted without searching, so the title
                    // shows a count of 0 and the list is cleared.
                    if (issueIds.Count() <= 0)
                    {
                        return Observable.Return(Enumerable.Empty<IIssueAggregate>());
                    }

                    // The using scope ends when this lambda returns the observable, so it covers
                    // building and starting the search, not waiting for its result.
                    using (Logger.Time("Searching linked issues"))
                    {
                        var searchBuilder = _issueSearchWithFieldFilterBuilderFactory();

                        // Starting from false makes the OR chain match only the listed ids; for
                        // ids "a" and "b" the predicate becomes false || Id == "a" || Id == "b".
                        var predicate = PredicateBuilder.False<IIssue>();
                        foreach (var issueId in issueIds)
                        {
                            // Each lambda captures its own per-iteration copy of the id, so every
                            // OR branch compares against a different value.
                            var issueIdTemp = issueId;
                            predicate = predicate.Or(issue =>
                                issue.Id == issueIdTemp);
                        }

                        searchBuilder.AddAttributeFilter(predicate);

                        // Adds a second filter so only issues whose template belongs to this
                        // subcategory are kept; the id is copied to a local so the expression
                        // captures a string rather than the field.
                        if (_subcategory != null)
                        {
                            Logger.Debug("Automatically add filter for subcategory " + _subcategory.ToLogString());
                            var subcategoryId = _subcategory.Id;
                            searchBuilder
                                .AddAttributeFilter(i => i.IssueTemplate.Subcategory.Id == subcategoryId);
                        }

                        // A failed search is logged and turned into an empty sequence that emits
                        // nothing, so the previous title and list stay in place and the outer
                        // stream keeps running. The following Switch subscribes only to the newest
                        // search, so a slower earlier search is dropped once a newer history value
                        // arrives.
                        return _issueSearchService.SearchIssuesAsync(
                                searchBuilder.Build())
                            .ToObservable()
                            .Catch((Exception ex) =>
                            {
                                Logger.Debug("Searching linked issues failed: " + ex);
                                return Observable.Empty<IEnumerable<IIssueAggregate>>();
                            });
                    }
                })
                .Switch()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(issueResults =>
                {
                    // The results are enumerated once here for the count and again when they are
                    // added to the list.
                    var issueCount = issueResults.Count();
                    if (_subcategory != null)
                    {
                        Title = string.Format(
                            Strings.LinkFieldViewEditIssueLinkWithSubcategoryViewTitle,
                            issueCount,
                            _subcategory.Title);
                    }
                    else
                    {
                        // Without a subcategory, the plural wording is used only for counts above
                        // 1, so 0 and 1 both use the singular format, for example a count of 0 is
                        // formatted with the singular string.
                        Title = string.Format(
                            issueCount > 1
                                ? Strings.LinkFieldViewEditIssueLinkPluralFormViewTitle
                                : Strings.LinkFieldViewEditIssueLinkSingularFormViewTitle,
                            issueCount);
                    }

                    // Clear and add run inside one Edit, so subscribers receive a single change
                    // set rather than an empty intermediate state.
                    _issueSourceList.Edit(l =>
                    {
                        l.Clear();
                        l.Add(issueResults);
                    });
                })
                .DisposeWith(Disposables);

            // Each aggregate becomes a summary view model fed by its latest status history.
            // DisposeMany disposes the old view models when a new result replaces them. The reset
            // threshold of 1 makes the binding apply any change set with more than one change as a
            // collection reset.
            _issueSourceList.Connect()
                .Transform(agg => issueSummaryViewModelFactory(agg.ToIssueContext(), issueStatusService.ObserveLatestIssueStatusHistory(agg.Issue)))
                .DisposeMany()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _readOnlyLinkedIssues, 1)
                .Subscribe()
                .DisposeWith(Disposables);

            // Opens the selected issue's detail as a modal; a null selection does nothing.
            _selectIssueCommand = ReactiveCommand
                .CreateFromTask<IssueSummaryViewModel>(async vm =>
                {
                    if (vm == null)
                    {
                        return;
                    }

                    EventTracker.UserEvent($"Select {vm.Context.Issue}");
                    await NavigationService.PresentModalAsync(() =>
                        issueDetailViewModelFactory(vm.Context, IssueDetailViewModel.IssueDetailOptions.From(
                            true, true)), true);
                })
                .HandleException(this, true);

            // Links existing items, passing along the optional subcategory. Until first activation
            // the command is disabled. After that it follows IsEditable, but only when the
            // template's HasItems is true; otherwise it stays disabled. HasItems is read when the
            // deferred subscription is made.
            _linkExistingIssuesCommand = ReactiveCommand
                .CreateFromTask(() =>
                    {
                        EventTracker.UserEvent("Linking existing items");
                        return linkFieldService
                            .LinkItemToFieldAsync(
                                LinkFieldWrapper,
                                LinkFieldItemLinkingOptions.From(
                                    subcategory: _subcategory,
                                    linkItemMode: LinkItemMode.ExistingItems
                                ));
                    },
                    this.DeferObservableSubscriptionToFirstActivation(
                        () => LinkFieldWrapper.LinkFieldTemplate.Meta.HasItems
                            ? LinkFieldWrapper.IsEditable
                            : Observable.Return(false),
                        false,
                        SchedulerProvider.MainThreadScheduler))
                .HandleException(this, true);

            // Same enabling rule as the existing-items command, but the service is asked to link
            // newly created items.
            _linkNewIssuesCommand = ReactiveCommand
                .CreateFromTask(() =>
                    {
                        EventTracker.UserEvent("Linking new items");
                        return linkFieldService
                            .LinkItemToFieldAsync(
                                LinkFieldWrapper,
                                LinkFieldItemLinkingOptions.From(
                                    subcategory: _subcategory,
                                    linkItemMode: LinkItemMode.NewItems
                                ));
                    },
                    this.DeferObservableSubscriptionToFirstActivation(
                        () => LinkFieldWrapper.LinkFieldTemplate.Meta.HasItems
                            ? LinkFieldWrapper.IsEditable
                            : Observable.Return(false),
                        false,
                        SchedulerProvider.MainThreadScheduler))
                .HandleException(this, true);

            // Unlinks a single issue through the wrapper's controller; a null argument completes
            // without doing anything. Unlike the linking commands, availability follows IsEditable
            // directly, with no deferral and no HasItems check.
            _removeIssueLinkCommand = ReactiveCommand
                .CreateFromTask<IssueSummaryViewModel>((IssueSummaryViewModel vm) =>
                {
                    if (vm == null)
                    {
                        return Task.CompletedTask;
                    }

                    EventTracker.UserEvent($"Remove link of {vm.Context.Issue}");
                    return LinkFieldWrapper.LinkFieldController.UnlinkIssuesAsync(new[] { vm.Context.Issue });
                }, this.WhenAnyObservable(x => x.LinkFieldWrapper.IsEditable))
                .HandleException(this, true);
        }

        /// <summary>
        /// Set only by the search subscription on the main thread, so it stays null until the first
        /// result arrives.
        /// </summary>
        [Reactive]
        public string Title { get; private set; }

        /// <summary>
        /// Bound once in the constructor and updated only through the source list.
        /// </summary>
        public ReadOnlyObservableCollection<IssueSummaryViewModel> LinkedIssues => _readOnlyLinkedIssues;

        public ReactiveCommand<IssueSummaryViewModel, Unit> SelectIssueCommand => _selectIssueCommand;

        public ReactiveCommand<Unit, Unit> LinkExistingIssuesCommand => _linkExistingIssuesCommand;

        public ReactiveCommand<Unit, Unit> LinkNewIssuesCommand => _linkNewIssuesCommand;

        public ReactiveCommand<IssueSummaryViewModel, Unit> RemoveIssueLinkCommand => _removeIssueLinkCommand;
    }
}
