/*
 * Row view model for one stored filter state, showing its Name. Rename opens the naming modal
 * through the factory, passing the persister's FilterIds as the existing names, a subject as the
 * result observer and the current Name to pre-fill. While activated, a non-empty name that arrives
 * on that subject triggers RenameAsync from the current Name to the new one, a log entry and a
 * reset of the subject. Delete asks the persister to delete the state under the current Name.
 */
using System;
using System.Reactive;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Linq;
using System.Collections.ObjectModel;
using System.Reactive.Subjects;
using Common.Extension;
using System.Reactive.Disposables;
using Presentation.ViewModel.Common;
using System.ComponentModel.DataAnnotations;

namespace Presentation.ViewModel.UnifiedSearch.Persistence
{
	public class PersistedUnifiedSearchFiltersStateViewModel : ActivableBaseViewModel
    {
        private readonly INavigationService _navigationService;
		private readonly IUnifiedSearchFiltersStatePersister _unifiedSearchFiltersStatePersister;
		private readonly Func<ReadOnlyObservableCollection<string>, IObserver<string>, string, NameUnifiedSearchFiltersStateViewModel> _nameUnifiedSearchFiltersStateViewModelFactory;
		/// <summary>
		/// Carries the name chosen in the modal. As a BehaviorSubject it keeps its last value and
		/// replays it to each new subscriber.
		/// </summary>
		private readonly ISubject<string> _renameFiltersStateNameSubject;
		private readonly ReactiveCommand<Unit, Unit> _deleteCommand;
		private readonly ReactiveCommand<Unit, Unit> _renameCommand;

        [Reactive]
		public string Name { get; private set; }

		public PersistedUnifiedSearchFiltersStateViewModel(
			ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
			INavigationService navigationService,
			IUnifiedSearchFiltersStatePersister unifiedSearchFiltersStatePersister,
			string id,
			Func<ReadOnlyObservableCollection<string>, IObserver<string>, string, NameUnifiedSearchFiltersStateViewModel> nameUnifiedSearchFiltersStateViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            unifiedSearchFiltersStatePersister.AssertNotNull(nameof(unifiedSearchFiltersStatePersister));
            nameUnifiedSearchFiltersStateViewModelFactory.AssertNotNull(nameof(nameUnifiedSearchFiltersStateViewModelFactory));

            Name = id;
            _navigationService = navigationService;
            _unifiedSearchFiltersStatePersister = unifiedSearchFiltersStatePersister;
            _nameUnifiedSearchFiltersStateViewModelFactory = nameUnifiedSearchFiltersStateViewModelFactory;
            // Starts with null, which the filter in WhenActivated ignores, so subscribing does not
            // start a rename.
            _renameFiltersStateNameSubject = new BehaviorSubject<string>(null);
            _renameCommand = ReactiveCommand.CreateFromTask(
                ()=> {
                    // The event text uses the id given at construction, while the modal and the
                    // persister calls use Name.
                    EventTracker.UserEvent($"Rename bookmark {{ {id} }}");
                    // The factory runs inside the lambda, so each presentation gets a new naming
                    // view model built from the current Name.
                    return _navigationService.PresentModalAsync(()=>nameUnifiedSearchFiltersStateViewModelFactory(unifiedSearchFiltersStatePersister.FilterIds, _renameFiltersStateNameSubject, Name), true);
                });
            _deleteCommand = ReactiveCommand.CreateFromTask(
                ()=> {
                    EventTracker.UserEvent($"Delete bookmark {{ {id} }}");
                    return _unifiedSearchFiltersStatePersister.DeleteAsync(Name);
                });
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);
            // Null values are dropped: the initial value, the reset value and a null or empty name
            // from the modal all do nothing.
            _renameFiltersStateNameSubject
                .Where(id => !string.IsNullOrEmpty(id))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(id => {
                    var oldName = Name;
                    _unifiedSearchFiltersStatePersister.RenameAsync(Name, id);
                    Logger.Info($"Renamed bookmark {{ {oldName} }} to {{ {id} }}");
                    // Setting the subject back to null keeps a later activation from replaying the
                    // same name and renaming again.
                    _renameFiltersStateNameSubject.OnNext(null);
                }).DisposeWith(disposables);
        }

		public ReactiveCommand<Unit, Unit> RenameCommand => _renameCommand;

		public ReactiveCommand<Unit, Unit> DeleteCommand => _deleteCommand;
	}
}
