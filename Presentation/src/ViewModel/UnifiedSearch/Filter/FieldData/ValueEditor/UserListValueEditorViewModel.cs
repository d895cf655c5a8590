/*
 * Edits a filter value that names a single user, chosen through a modal user picker. The chosen
 * user is held as a UserInfo in a nested reactive container. Two subscriptions on that property
 * signal ValueChanged to the base class and copy the user's Name into the bindable User string on
 * the main thread. SelectUserCommand opens the picker, waits for its result and for the modal to
 * close, then writes the container.
 */
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.User;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.ViewModel.Picker.User;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Reactive.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using Common.Reactive.Extensions;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor
{
    public class UserListValueEditorViewModel : ValueEditorViewModel
    {
        private readonly ReactiveCommand<Unit, Unit> _selectUserCommand;
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        private readonly INavigationService _navigationService;
        private readonly Func<UserPickerViewModel.UserPickerOptions?, UserPickerViewModel> _userPickerViewModelFactory;

        public UserListValueEditorViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            Func<UserPickerViewModel.UserPickerOptions?, UserPickerViewModel> userPickerViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            _navigationService = navigationService.AssertNotNull(nameof(navigationService));
            _userPickerViewModelFactory =
                userPickerViewModelFactory.AssertNotNull(nameof(userPickerViewModelFactory));
            _propertyIsolationContainer = new PropertyIsolationContainer();
            // WhenAnyValue emits the current value on subscription, so Skip(1) keeps the initial
            // null from being reported as a value change.
            this.WhenAnyValue(x => x._propertyIsolationContainer.User)
                .Skip(1)
                .Select(_ => Unit.Default)
                .Subscribe(ValueChangedObserver)
                .DisposeWith(Disposables);
            // A null UserInfo maps to a null display name, so clearing the container also clears
            // User.
            this.WhenAnyValue(x => x._propertyIsolationContainer.User)
                .Select(u => u?.Name)
                .BindTo(this, t => t.User, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);
            _selectUserCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                Logger.Debug($@"Change user command exec");
                var userPickerViewModel =
                    _userPickerViewModelFactory(UserPickerViewModel.UserPickerOptions.From(
                        true, 
                        true, 
                        UserPickerViewModel.SelectionMode.ByUser | 
                        UserPickerViewModel.SelectionMode.ByTeam | 
                        UserPickerViewModel.SelectionMode.ByTeamProfile));
                // The result task is started before the modal is presented, so an action pushed
                // while presenting is not missed.
                var completeTask = userPickerViewModel.ActionObservable.FirstAsync().ToTask();
                await _navigationService.PresentModalAsync(userPickerViewModel, true);
                var result = await completeTask;
                // Waits until the picker reports it is no longer shown, so the editor only updates
                // after the modal is gone.
                await userPickerViewModel.WhenAnyValue(x => x.IsShown).Where(x => !x).FirstOrDefaultAsync();
                // Cancel clears the selection and Set replaces it; any other action leaves the
                // current user unchanged.
                if (result.Action == DataInputResultAction.Cancel)
                {
                    _propertyIsolationContainer.User = null;
                    User = null;
                }
                else if (result.Action == DataInputResultAction.Set)
                {
                    // The editor keeps only the option's Id and DisplayName, stored as Id and
                    // Name.
                    var user = result.Value.Option;
                    _propertyIsolationContainer.User = new UserInfo
                    {
                        Id = user.Id,
                        Name = user.DisplayName
                    };
                }
            });
        }

        /// <summary>
        /// Display name of the selected user, or null when none is selected; written by the
        /// container binding and by the cancel branch.
        /// </summary>
        [Reactive] public string User { get; private set; }

        public ReactiveCommand<Unit, Unit> SelectUserCommand => _selectUserCommand;

        /// <summary>
        /// Exposes the container internally so code in the same assembly can read or set the
        /// UserInfo directly.
        /// </summary>
        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public UserInfo? User { get; set; }
        }

        internal struct UserInfo
        {
            public string Id { get; set; }
            public string Name { get; set; }
        }
    }
}
