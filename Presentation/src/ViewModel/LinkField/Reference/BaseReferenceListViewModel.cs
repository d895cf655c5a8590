/*
 * Provides the shared logic for a screen that lists one subcategory's link references as item view
 * models. A derived class supplies Transform, which turns the change stream of the incoming
 * observable list into item view models. It also supplies OnItemSelectedAsync, which the select
 * command calls. On every activation the Title follows the subcategory's Title, but the item list
 * is bound only on the first activation and stays bound until this view model's own disposables
 * are released. The back command pops the navigation stack.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
using Business.Contract.Service.LinkField;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.LinkField.Reference
{
    public abstract class BaseReferenceListViewModel<TItemViewModel, TLinkReference> : ActivableBaseViewModel
        where TItemViewModel : ActivableBaseViewModel
        where TLinkReference : ILinkReference
    {
        private readonly INavigationService _navigationService;
        private readonly ISubcategory _subcategory;
        private readonly IObservableList<TLinkReference> _linkReferenceObservableList;
        /// <summary>
        /// Mutable backing collection filled by the binding in BindReferences. Views only see it
        /// through _readOnlyReferences, which wraps this same instance and so reflects every
        /// change.
        /// </summary>
        private readonly ObservableCollectionExtended<TItemViewModel> _references;
        private readonly ReadOnlyObservableCollection<TItemViewModel> _readOnlyReferences;
        /// <summary>
        /// Set after the first activation, so that activating the screen again does not attach a
        /// second binding to the same collection.
        /// </summary>
        private bool _referencesAreBound;
        private readonly ReactiveCommand<TItemViewModel, Unit> _selectItemCommand;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;

        [Reactive]
        public string Title { get; private set; }

        public ReadOnlyObservableCollection<TItemViewModel> References => _readOnlyReferences;
        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;
        public ReactiveCommand<TItemViewModel, Unit> SelectItemCommand => _selectItemCommand;
        protected INavigationService NavigationService => _navigationService;
        protected IObservableList<TLinkReference> LinkReferenceObservableList => _linkReferenceObservableList;

        public BaseReferenceListViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            ISubcategory subcategory,
            IObservableList<TLinkReference> linkReferenceObservableList)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            subcategory.AssertNotNull(nameof(subcategory));

            _navigationService = navigationService;
            _subcategory = subcategory;
            _linkReferenceObservableList = linkReferenceObservableList;
            _references = new ObservableCollectionExtended<TItemViewModel>();
            _readOnlyReferences = new ReadOnlyObservableCollection<TItemViewModel>(_references);

            // Records the selection event before handing the item to the derived class. Exceptions
            // from the returned task go through HandleException with this view model.
            _selectItemCommand = ReactiveCommand
                .CreateFromTask<TItemViewModel>((item) =>
                {
                    EventTracker.UserEvent("Item selected");
                    return OnItemSelectedAsync(item);
                })
                .HandleException(this);

            _backCommand = ReactiveCommand
                .CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Back");
                    return _navigationService.PopNavigationStackAsync(false);
                })
                .HandleException(this);
        }

        /// <summary>
        /// Must return a change stream of item view models for the given reference change stream.
        /// It is called once, on first activation, with the list's Connect() stream.
        /// </summary>
        protected abstract IObservable<IChangeSet<TItemViewModel>> Transform(IObservable<IChangeSet<TLinkReference>> observable);
        protected abstract Task OnItemSelectedAsync(TItemViewModel item);

        protected override void WhenActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // This subscription goes into the activation disposables, so it is dropped on
            // deactivation and created again on the next activation.
            _subcategory
                .WhenAnyValue(s => s.Title)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Title)
                .DisposeWith(disposables);

            if (!_referencesAreBound)
            {
                BindReferences();
                _referencesAreBound = true;
            }
        }

        void BindReferences()
        {
            // With a reset threshold of 25, a change set of more than 25 changes resets the
            // collection instead of raising one notification per change. The subscription lives in
            // Disposables rather than in the activation disposables, which is why the
            // _referencesAreBound guard is needed.
            Transform(_linkReferenceObservableList.Connect())
              .ObserveOn(SchedulerProvider.MainThreadScheduler)
              .Bind(_references, 25)
              .Subscribe()
              .DisposeWith(Disposables);
        }
    }
}
