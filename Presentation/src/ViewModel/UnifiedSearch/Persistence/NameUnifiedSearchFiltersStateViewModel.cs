/*
 * Modal view model for entering the name of a filter state. Save sends the current
 * FiltersStateName to the observer given by the caller and then pops the navigation stack, and it
 * can run only while the name is non-empty. Cancel pops without sending anything. While activated,
 * edits to the name and changes to the list of existing names are throttled, then checked against
 * that list to set or clear a warning.
 */
using System;
using System.Reactive;
using System.Collections.ObjectModel;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.ViewModel.Common;
using ReactiveUI;
using DynamicData.Binding;
using System.Reactive.Linq;
using Presentation.Contract.Provider;
using Presentation.Resources.i18n;
using System.Reactive.Disposables;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.UnifiedSearch.Persistence
{
	public class NameUnifiedSearchFiltersStateViewModel : ActivableBaseViewModel
    {
		private readonly ReactiveCommand<Unit, Unit> _saveCommand;
		private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
		private readonly INavigationService _navigationService;
		private readonly IConstantProvider _constantProvider;
        /// <summary>
        /// Names already in use, checked to set the warning. Observing its changes re-runs the
        /// check even when the typed name stays the same.
        /// </summary>
        private readonly ReadOnlyObservableCollection<string> _existingNames;
		/// <summary>
		/// Receives the chosen name on save. Nothing is sent when the user cancels.
		/// </summary>
		private readonly IObserver<string> _selectedNameObserver;

        [Reactive]
		public string FiltersStateName { get; set; }

        [Reactive]
		public InformativeMessage WarningMessage { get; private set; }

		public NameUnifiedSearchFiltersStateViewModel(
			ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
			IConstantProvider constantProvider,
			ReadOnlyObservableCollection<string> existingNames,
			IObserver<string> selectedNameObserver,
            string originalName = null) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            constantProvider.AssertNotNull(nameof(constantProvider));
            existingNames.AssertNotNull(nameof(existingNames));
            selectedNameObserver.AssertNotNull(nameof(selectedNameObserver));

            _navigationService = navigationService;
            _constantProvider = constantProvider;
            _existingNames = existingNames;
            _selectedNameObserver = selectedNameObserver;

            // Pre-fills the field, for example with the current name when renaming. Null leaves it
            // empty and Save disabled.
            FiltersStateName = originalName;
            _saveCommand = ReactiveCommand.CreateFromTask(
                ()=> {
                    EventTracker.UserEvent("Save");
                    // The name is sent before the modal is popped, so the receiver gets it while
                    // this view model is still on screen.
                    _selectedNameObserver.OnNext(FiltersStateName);
                    return _navigationService.PopNavigationStackAsync(false);
                }, this.WhenAnyValue(x => x.FiltersStateName).Select(s => !string.IsNullOrEmpty(s)));
            _cancelCommand = ReactiveCommand.CreateFromTask(
                ()=> {
                    EventTracker.UserEvent("Discard");
                    return _navigationService.PopNavigationStackAsync(false);
                });
        }

		public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;

		public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Bursts of keystrokes or list changes are collapsed by the throttle span from
            // IConstantProvider before the lookup runs.
            this.WhenAnyValue(x => x.FiltersStateName).Merge(_existingNames.ObserveCollectionChanges().Select(_ => FiltersStateName))
                .Throttle(_constantProvider.TextInputFilteringThrottleTimeSpan)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Select(name => {
                    // The match is exact and case-sensitive: with "Home" stored, typing "home"
                    // gives no warning. The warning does not change whether SaveCommand can run.
                    if(!_existingNames.Contains(name)) 
                    {
                        return null;
                    }
                    return InformativeMessage.Warning(Strings.UnifiedSearchPersistenceSaveFiltersStateIdAlreadyExistWarningMessage, null, null);
                } ).BindTo(this, t => t.WarningMessage).DisposeWith(disposables);
        }
    }
}
