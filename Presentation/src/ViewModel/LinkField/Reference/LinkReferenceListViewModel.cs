/*
 * Loads link references from the provider, groups them by their parent subcategory and shows those
 * groups in a subcategory picker inside a local navigation stack. Picking a Process or Issue
 * subcategory pushes a process or issue reference list onto that stack. The detail list reads a
 * live, filtered view of the same source list that feeds the picker. Loading happens only on
 * activation while the local stack is empty, and the back command pops the local stack or the
 * outer navigation depending on how deep the local stack is.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Category;
using Business.Contract.Service.LinkField;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using EntitySynchronizer.Contract.Entity;
using System;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.Common.LocalNavigation;
using Presentation.ViewModel.Picker.Category;
using ReactiveUI;
using Presentation.Extension.Entity.Category;
using Presentation.Extension;
using Presentation.Resources.i18n;

namespace Presentation.ViewModel.LinkField.Reference
{
    public class LinkReferenceListViewModel : ActivableBaseViewModel 
    {
        private readonly INavigationService _navigationService;
        private readonly ILocalNavigationComponentWithNavigationService _localNavigationComponentWithNavigationService;
        /// <summary>
        /// Builds the picker; it receives the local navigation component as its navigation service,
        /// so the picker navigates within the local stack.
        /// </summary>
        private readonly Func<INavigationService, ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>, SubcategoryPickerViewModel.SubcategoryPickerOptions?, SubcategoryPickerViewModel> _subcategoryPickerViewModelFactory;
        private readonly Func<INavigationService, ISubcategory, IObservableList<IIssueLinkReference>, IssueReferenceListViewModel> _issueReferenceListViewModelFactory;
        private readonly Func<INavigationService, ISubcategory, IObservableList<IFormLinkReference>, ProcessReferenceListViewModel> _processReferenceListViewModelFactory;
        private readonly ILinkReferenceProvider _linkReferenceProvider;
        /// <summary>
        /// Back pops one level of the local stack or leaves this screen entirely; handled by the
        /// lambda built in the constructor.
        /// </summary>
        private readonly ReactiveCommand<Unit, Unit> _backCommand;

        public LinkReferenceListViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            ILocalNavigationComponentWithNavigationService localNavigationComponentWithNavigationService,
            Func<INavigationService, ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>, SubcategoryPickerViewModel.SubcategoryPickerOptions?, SubcategoryPickerViewModel> subcategoryPickerViewModelFactory,
            Func<INavigationService, ISubcategory, IObservableList<IIssueLinkReference>, IssueReferenceListViewModel> issueReferenceListViewModelFactory,
            Func<INavigationService, ISubcategory, IObservableList<IFormLinkReference>, ProcessReferenceListViewModel> processReferenceListViewModelFactory,
            ILinkReferenceProvider linkReferenceProvider)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            localNavigationComponentWithNavigationService.AssertNotNull(nameof(localNavigationComponentWithNavigationService));
            subcategoryPickerViewModelFactory.AssertNotNull(nameof(subcategoryPickerViewModelFactory));
            issueReferenceListViewModelFactory.AssertNotNull(nameof(issueReferenceListViewModelFactory));
            processReferenceListViewModelFactory.AssertNotNull(nameof(processReferenceListViewModelFactory));
            linkReferenceProvider.AssertNotNull(nameof(linkReferenceProvider));

            _navigationService = navigationService;
            _localNavigationComponentWithNavigationService = localNavigationComponentWithNavigationService;
            _subcategoryPickerViewModelFactory = subcategoryPickerViewModelFactory;
            _issueReferenceListViewModelFactory = issueReferenceListViewModelFactory;
            _processReferenceListViewModelFactory = processReferenceListViewModelFactory;
            _linkReferenceProvider = linkReferenceProvider;
            _backCommand = ReactiveCommand
                .CreateFromTask(
                    () =>
                    {
                        EventTracker.UserEvent("Back");

                        // The picker is always the first entry on the local stack, so a count
                        // above one means a detail list is showing and only that is popped. With
                        // just the picker left, the outer navigation pops this whole screen.
                        return _localNavigationComponentWithNavigationService.NavigationStack.Count > 1
                            ? _localNavigationComponentWithNavigationService.PopNavigationStackAsync()
                            : _navigationService.PopNavigationStackAsync();
                    })
                .HandleException(this);
        }

        #region Public properties

        /// <summary>
        /// Exposes the local stack so the view can host whatever view model is currently on top of
        /// it.
        /// </summary>
        public ILocalNavigationComponent LocalNavigationComponent => _localNavigationComponentWithNavigationService;
        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        #endregion

        #region Inherited Methods

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // if activate but something is already present on the stack, do not load values
            if (_localNavigationComponentWithNavigationService.NavigationStack.Any())
            {
                return;
            }

            // Runs only on first activation; on later activations the picker is already on the
            // stack, so the subscriptions and the picker are not created a second time.
            LoadReferences();
        }

        #endregion

        #region Private Methods

        private void LoadReferences()
        {
            // Mirrors the provider's stream into a source list, using a comparer that treats
            // references with equal Id as the same item. The subscription lives until the base
            // class's Disposables are disposed.
            _linkReferenceProvider.GetLinkReferences()
                .BindToSourceList(out var linkReferences, equalityComparer: LambdaEqualityComparer.Create<ILinkReference, string>(r => r.Id))
                .Subscribe()
                .DisposeWith(Disposables);

            // Groups references by parent subcategory. AutoRefreshOnObservable emits a refresh
            // whenever a group's inner list changes, and transformOnRefresh reruns Wrap on that
            // refresh, so picker counts stay current. Results are moved to the main thread before
            // binding because the picker's collection feeds the UI.
            linkReferences.Connect()
                .GroupOn(r => r.ParentItemSubcategory)
                .AutoRefreshOnObservable(g => g.List.Connect())
                .Transform(Wrap, transformOnRefresh: true)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var wrappers)
                .Subscribe()
                .DisposeWith(Disposables);

            // The wrappers collection is passed by reference and keeps updating after the picker
            // is built.
            var viewModel = _subcategoryPickerViewModelFactory(
                _localNavigationComponentWithNavigationService,
                wrappers,
                SubcategoryPickerViewModel.SubcategoryPickerOptions.From(title: Strings.LinkReferenceListViewTitle));

            viewModel.ActionObservable
                .Subscribe(
                    result =>
                    {
                        // Only a result with the default Action value opens a detail list; any
                        // other action is ignored here.
                        if (result.Action != default)
                        {
                            return;
                        }

                        var subcategory = result.Value;

                        INavigableViewModel? nextViewModel = null;

                        if (subcategory.SubcategoryType == SubcategoryType.Process)
                        {
                            EventTracker.UserEvent($"Showing process summary list for subcategory {subcategory.ToLogString()}");

                            // A live view restricted to form references whose parent subcategory
                            // Id matches the picked one. The detail list therefore follows later
                            // additions and removals without another provider call.
                            var source = new SourceList<IFormLinkReference>(
                                linkReferences
                                    .Connect()
                                    .Filter(lr => lr is IFormLinkReference && lr.ParentItemSubcategory?.Id == subcategory?.Id)
                                    .Transform(lr => (lr as IFormLinkReference)!));

                            nextViewModel = _processReferenceListViewModelFactory(_localNavigationComponentWithNavigationService, subcategory, source);
                        }
                        else if (subcategory.SubcategoryType == SubcategoryType.Issue)
                        {
                            EventTracker.UserEvent($"Showing issue summary list for subcategory {subcategory.ToLogString()}");

                            // Same as the process branch, but keeps only issue references for the
                            // picked subcategory.
                            var source = new SourceList<IIssueLinkReference>(
                                linkReferences
                                    .Connect()
                                    .Filter(lr => lr is IIssueLinkReference && lr.ParentItemSubcategory?.Id == subcategory?.Id)
                                    .Transform(lr => (lr as IIssueLinkReference)!));

                            nextViewModel = _issueReferenceListViewModelFactory(_localNavigationComponentWithNavigationService, subcategory, source);
                        }

                        // A subcategory type other than Process or Issue pushes nothing, so the
                        // picker stays on screen.
                        if (nextViewModel != null)
                        {
                            // The returned task is not awaited; the push runs on its own after the
                            // callback returns.
                            _localNavigationComponentWithNavigationService
                                .PushToNavigationStackAsync(nextViewModel);
                        }
                    })
                .DisposeWith(Disposables);

            // Pushed after the selection subscription exists, so every choice made in the picker
            // is observed.
            _localNavigationComponentWithNavigationService
                .PushToNavigationStackAsync(viewModel);
        }

        /// <summary>
        /// Turns a group into a picker entry. The count is the number of distinct parent items for
        /// Issue groups and distinct processes for Process groups, not the number of references.
        /// For example, three issue references pointing to parent items A, A and B give a count of
        /// 2. Other subcategory types get a null count.
        /// </summary>
        private SubcategoryPickerViewModel.SubcategoryWrapper Wrap(IGroup<ILinkReference, ISubcategory> group)
        {
            var subcategory = group.GroupKey;

            int? count = subcategory.SubcategoryType switch
            {
                SubcategoryType.Issue => group.List.Items.Cast<IIssueLinkReference>().DistinctBy(i => i.ParentItem.Id).Count(),
                SubcategoryType.Process => group.List.Items.Cast<IFormLinkReference>().DistinctBy(i => i.Process.Id).Count(),
                _ => null
            };

            return new SubcategoryPickerViewModel.SubcategoryWrapper(subcategory, count);
        }

        #endregion
    }
}
