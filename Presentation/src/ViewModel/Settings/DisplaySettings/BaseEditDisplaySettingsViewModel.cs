/*
 * Provides the shared Save and Cancel commands for screens that edit display settings, leaving the
 * preview, the grouped option list and the actual saving to derived classes. Both commands record
 * a user event first and are wrapped with HandleException bound to this view model. Cancel then
 * pops the navigation stack. Save awaits the derived SaveAsync and does no navigation itself, so a
 * subclass that should leave the screen after saving must do that inside SaveAsync.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using ApplicationService.Contract.Navigation;
using Common.Extension;
using ReactiveUI.Fody.Helpers;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using ReactiveUI;

namespace Presentation.ViewModel.Settings.DisplaySettings
{
    public abstract class BaseEditDisplaySettingsViewModel<TPreviewViewModel> : ActivableBaseViewModel
    {
        private ReactiveCommand<Unit, Unit> _cancelCommand;
        private ReactiveCommand<Unit, Unit> _saveCommand;
        private readonly INavigationService _navigationService;

        [Reactive] public TPreviewViewModel PreviewViewModel { get; protected set; }
        /// <summary>
        /// Options grouped under a string key. Derived classes assign this and PreviewViewModel
        /// through the protected setters, which raise change notifications so a bound view
        /// refreshes when a new set is assigned.
        /// </summary>
        [Reactive] public IEnumerable<IGrouping<string, DisplaySettingsOptionViewModel>> Options { get; protected set; }

        public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;
        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;
        protected INavigationService NavigationService => _navigationService;

        public BaseEditDisplaySettingsViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService
        ) : base(logger, schedulerProvider, eventTracker, errorTracker){
            navigationService.AssertNotNull(nameof(navigationService));

            _navigationService = navigationService;

            _cancelCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");

                return _navigationService.PopNavigationStackAsync(false);
            }).HandleException(this);

            _saveCommand = ReactiveCommand.CreateFromTask(
                () =>
                {
                    EventTracker.UserEvent("Save");

                    return SaveAsync();
                }).HandleException(this);
        }

        protected abstract Task SaveAsync();
    }
}
