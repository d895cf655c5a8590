/*
 * Shows and edits the processes linked through one link field. Each time the field's history
 * emits, the process ids stored in its Meta are turned into a search, which is narrowed to one
 * subcategory when one is given. The results replace the contents of a source list and set a
 * count-based Title. The source list is projected into the summary view models exposed as
 * LinkedProcesss, and the select and remove commands receive those view models as parameters. The
 * two link commands pass the field to the link field service in existing-item or new-item mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
using Common.Contract.Logger;
using Common.Extension;
using Common.Query;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.Extension;
using Presentation.Extension.Entity.Category;
using Presentation.Extension.Entity.Process;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Process.Detail;
using Presentation.ViewModel.Process.Summary;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ApplicationService.Contract.Navigation;
using Business.Contract.Service.Search;

namespace Presentation.ViewModel.LinkField.ViewEdit
{
    public class ViewEditProcessLinkViewModel : BaseViewEditLinkViewModel
    {
        private readonly IProcessSearchService _processSearchService;
        private readonly Func<ISearchWithFieldFilterBuilder<IProcess>> _processSearchWithFieldFilterBuilderFactory;
        private readonly Func<IProcessContext, ProcessSummaryViewModel> _processSummaryViewModelFactory;
        private readonly Func<IProcessContext, ProcessDetailViewModel.ProcessDetailOptions?, ProcessDetailViewModel> _processDetailViewModelFactory;
        private readonly ILinkFieldService<LinkFieldWrapper> _linkFieldService;
        private readonly ISubcategory _subcategory;
        private readonly ReactiveCommand<ProcessSummaryViewModel, Unit> _selectProcessCommand;
        private readonly ReactiveCommand<Unit, Unit> _linkNewProcessesCommand;
        private readonly ReactiveCommand<Unit, Unit> _linkExistingProcessesCommand;
        private readonly ReactiveCommand<ProcessSummaryViewModel, Unit> _removeProcessLinkCommand;
        /// <summary>
        /// Holds only the latest search results. It is cleared and refilled as a whole on every
        /// history emission.
        /// </summary>
        private readonly SourceList<IProcessAggregate> _processSourceList;
        private readonly ReadOnlyObservableCollection<ProcessSummaryViewModel> _readOnlyLinkedProcesses;

        [Reactive]
        public string Title { get; private set; }

        public ReadOnlyObservableCollection<ProcessSummaryViewModel> LinkedProcesss => _readOnlyLinkedProcesses;
        public ReactiveCommand<ProcessSummaryViewModel, Unit> SelectProcessCommand => _selectProcessCommand;
        public ReactiveCommand<Unit, Unit> LinkNewProcessesCommand => _linkNewProcessesCommand;
        public ReactiveCommand<Unit, Unit> LinkExistingProcessesCommand => _linkExistingProcessesCommand;
        public ReactiveCommand<ProcessSummaryViewModel, Unit> RemoveProcessLinkCommand => _removeProcessLinkCommand;

        public ViewEditProcessLinkViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IProcessSearchService processSearchService,
            Func<ISearchWithFieldFilterBuilder<IProcess>> processSearchWithFieldFilterBuilderFactory,
            Func<IProcessContext, ProcessSummaryViewModel> processSummaryViewModelFactory,
            Func<IProcessContext, ProcessDetailViewModel.ProcessDetailOptions?, ProcessDetailViewModel> processDetailViewModelFactory,
            ILinkFieldService<LinkFieldWrapper> linkFieldService,
            LinkFieldWrapper linkFieldWrapper,
            ISubcategory? subcategory = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, navigationService, linkFieldWrapper)
        {
            processSearchService.AssertNotNull(nameof(processSearchService));
            processSearchWithFieldFilterBuilderFactory.AssertNotNull(nameof(processSearchWithFieldFilterBuilderFactory));
            processSummaryViewModelFactory.AssertNotNull(nameof(processSummaryViewModelFactory));
            processDetailViewModelFactory.AssertNotNull(nameof(processDetailViewModelFactory));
            linkFieldService.AssertNotNull(nameof(linkFieldService));

            _processSearchService = processSearchService;
            _processSearchWithFieldFilterBuilderFactory = processSearchWithFieldFilterBuilderFactory;
            _processSummaryViewModelFactory = processSummaryViewModelFactory;
            _processDetailViewModelFactory = processDetailViewModelFactory;
            _linkFieldService = linkFieldService;
            _subcategory = subcategory;

            _processSourceList = new SourceList<IProcessAggregate>();

            // WhenAnyObservable follows the HistoryObservable of whichever LinkFieldWrapper is
            // current. A null history yields no ids and therefore an empty list.
            this
                .WhenAnyObservable(x => x.LinkFieldWrapper.HistoryObservable)
                .Select(h => h?.Meta.ProcessIds ?? Enumerable.Empty<string>())
                .Select(processIds =>
                {
                    // With no ids the search is skipped and an empty result is emitted at once, so
                    // the Title and the list still reset to zero items.
                    if (processIds.Count() > 0)
                    {
                        // The timer is disposed as soon as the search task has been returned. It
                        // covers building the query and starting the search, not waiting for its
                        // results.
                        using (Logger.Time("Searching linked processes"))
                        {
                            var builder = _processSearchWithFieldFilterBuilderFactory();
                            // Starting from an always-false predicate makes the chain of Or
                            // clauses match exactly the listed ids. For ids a and b the predicate
                            // becomes false OR Id == a OR Id == b.
                            var predicate = PredicateBuilder.False<IProcess>();
                            foreach (var issueId in processIds)
                            {
                                predicate = predicate.Or(issue => issue.Id == issueId);
                            }
                            builder.AddAttributeFilter(predicate);

                            // When a subcategory is given, a second attribute filter on the
                            // process template's subcategory id is added. The id is copied into a
                            // local before the lambda captures it.
                            if (_subcategory != null)
                            {
                                Logger.Debug($"Automatically add filter for subcategory {_subcategory.ToLogString()}");
                                var subcategoryId = _subcategory.Id;
                                builder.AddAttributeFilter(i => i.ProcessTemplate.Subcategory.Id == subcategoryId);
                            }

                            // Each emission maps to an inner observable. The Switch further down
                            // drops the previous one, so only the latest history's results are
                            // applied even if an older search finishes later.
                            return _processSearchService
                                .SearchProcessesAsync(builder.Build())
                                .ToObservable()
                                .Catch<IEnumerable<IProcessAggregate>, Exception>(ex =>
                                {
                                    // A failed search is logged and replaced by an empty sequence
                                    // that emits nothing, so the previous Title and list stay as
                                    // they were and the outer pipeline keeps running.
                                    Logger.Debug($"Searching linked processes did not complete: {ex}");
                                    return Observable.Empty<IEnumerable<IProcessAggregate>>();
                                });
                        }
                    }
                    else
                    {
                        return Observable.Return(Enumerable.Empty<IProcessAggregate>());
                    }
                })
                .Switch()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(processes =>
                {
                    var count = processes.Count();

                    if (_subcategory != null)
                    {
                        // With a subcategory, one format string takes both the count and the
                        // subcategory's title, with no choice between singular and plural.
                        Title = string.Format(Strings.LinkFieldViewEditProcessLinkWithSubcategoryViewTitle, count, _subcategory.Title);
                    }
                    else
                    {
                        // The plural title is used only above one, so a count of 0 or 1 takes the
                        // singular format and a count of 3 takes the plural format filled with 3.
                        Title = string.Format(count > 1 ? Strings.LinkFieldViewEditProcessLinkPluralFormViewTitle : Strings.LinkFieldViewEditProcessLinkSingularFormViewTitle, count);
                    }

                    // Clear and Add run inside one Edit, so subscribers receive a single change
                    // set for the replacement. Null entries are left out.
                    _processSourceList.Edit(l =>
                    {
                        l.Clear();
                        l.Add(processes.Where(d => d != null));
                    });
                })
                .DisposeWith(Disposables);

            // Each aggregate becomes a summary view model built from its process context.
            // DisposeMany disposes view models as they leave the list, which happens to all of
            // them on every refill. A reset threshold of 1 resets the bound collection for any
            // change set with more than one change.
            _processSourceList
                .Connect()
                .Transform(agg => _processSummaryViewModelFactory(agg.ToProcessContext()))
                .DisposeMany()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _readOnlyLinkedProcesses, 1)
                .Subscribe()
                .DisposeWith(Disposables);

            _selectProcessCommand = ReactiveCommand
                .CreateFromTask<ProcessSummaryViewModel>((ProcessSummaryViewModel vm) =>
                {
                    // A null parameter completes at once without tracking an event or navigating.
                    // Otherwise the detail view model for the same context is opened as a modal.
                    if (vm == null)
                        return Task.CompletedTask;

                    EventTracker.UserEvent($"Select {vm.Context.Process}");
                    return NavigationService.PresentModalAsync(() => _processDetailViewModelFactory(vm.Context, ProcessDetailViewModel.ProcessDetailOptions.From(true, true)), true);
                })
                .HandleException(this);

            // The enabling condition is built only on first activation. When the field template's
            // Meta has items it follows the wrapper's IsEditable; otherwise it is a constant
            // false.
            var createCanExecute = this.DeferObservableSubscriptionToFirstActivation(
              () => LinkFieldWrapper.LinkFieldTemplate.Meta.HasItems ? LinkFieldWrapper.IsEditable : Observable.Return(false),
              false,
              SchedulerProvider.MainThreadScheduler,
              true);

            _linkExistingProcessesCommand = ReactiveCommand
                .CreateFromTask(() =>
                {
                    EventTracker.UserEvent($"Linking existing items");
                    // The two link commands differ only in LinkItemMode. The options also carry
                    // the optional subcategory, which may be null.
                    return _linkFieldService.LinkItemToFieldAsync(LinkFieldWrapper, LinkFieldItemLinkingOptions.From(_subcategory, LinkItemMode.ExistingItems));
                },
                createCanExecute)
                .HandleException(this);

            // This is a separate observable from the one used for linking existing items, although
            // it uses the same condition.
            var createNewCanExecute = this.DeferObservableSubscriptionToFirstActivation(
              () => LinkFieldWrapper.LinkFieldTemplate.Meta.HasItems ? LinkFieldWrapper.IsEditable : Observable.Return(false),
              false,
              SchedulerProvider.MainThreadScheduler,
              true);

            _linkNewProcessesCommand = ReactiveCommand
                .CreateFromTask(() =>
                {
                    EventTracker.UserEvent($"Linking new items");
                    return _linkFieldService.LinkItemToFieldAsync(LinkFieldWrapper, LinkFieldItemLinkingOptions.From(_subcategory, LinkItemMode.NewItems));
                },
                createNewCanExecute)
                .HandleException(this);

            // Removal is enabled by IsEditable alone on the current LinkFieldWrapper, without the
            // template HasItems check. It unlinks only the process of the given summary.
            _removeProcessLinkCommand = ReactiveCommand
                .CreateFromTask<ProcessSummaryViewModel>((ProcessSummaryViewModel vm) =>
                {
                    if (vm == null)
                        return Task.CompletedTask;

                    EventTracker.UserEvent($"Remove link of {vm.Context.Process}");
                    return LinkFieldWrapper.LinkFieldController.UnlinkProcessesAsync(new[] { vm.Context.Process });
                },
                this.WhenAnyObservable(x => x.LinkFieldWrapper.IsEditable))
                .HandleException(this);
        }
    }
}
