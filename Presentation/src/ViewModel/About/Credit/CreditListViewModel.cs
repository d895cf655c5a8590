/*
 * Builds the sorted list of library credits for the credits screen, plus a command that leaves the
 * screen. The constructor starts a pipeline that turns the provider's task into an observable and
 * drops credits whose title repeats. Each remaining credit is wrapped by the injected factory into
 * an item view model. The items are sorted by title and bound into the read-only collection the
 * view reads. The subscription is added to the base class's Disposables, so it lasts as long as
 * this view model.
 */
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Provider;
using Presentation.Extension;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Threading.Tasks;
using DynamicData;
using ReactiveUI.Fody.Helpers;
using DynamicData.Binding;
using System.Reactive.Linq;

namespace Presentation.ViewModel.About.Credit
{
    public class CreditListViewModel : BaseViewModel
    {
        /// <summary>
        /// Assigned through Bind(out ...) in the constructor, so it exists from construction and
        /// receives items only once the credits task completes.
        /// </summary>
        private readonly ReadOnlyObservableCollection<CreditItemViewModel> _credits;
        private readonly INavigationService _navigationService;
        private readonly ILibraryCreditProvider _libraryCreditProvider;
        private readonly Func<ILibraryCredit, CreditItemViewModel> _creditItemViewModelFactory;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;

        public ReadOnlyObservableCollection<CreditItemViewModel> Credits => _credits;
        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        public CreditListViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            ILibraryCreditProvider libraryCreditProvider,
            Func<ILibraryCredit, CreditItemViewModel> creditItemViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            libraryCreditProvider.AssertNotNull(nameof(libraryCreditProvider));
            creditItemViewModelFactory.AssertNotNull(nameof(creditItemViewModelFactory));

            _navigationService = navigationService;
            _libraryCreditProvider = libraryCreditProvider;
            _creditItemViewModelFactory = creditItemViewModelFactory;

            _libraryCreditProvider.GetCreditsAsync()
                .ToObservable()
                .Select(x => x.DistinctBy(c => c.Title))
                .ToObservableChangeSet()
                .Transform(_creditItemViewModelFactory)
                .Sort(SortExpressionComparer<CreditItemViewModel>.Ascending(x => x.Title))
                .Bind(out _credits)
                .Subscribe()
                .DisposeWith(Disposables);

            // The command's task is the navigation service's pop task, so the command stays
            // executing until the screen has been popped.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");

                return _navigationService.PopNavigationStackAsync();
            });
        }
    }
}
