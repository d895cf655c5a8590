/*
 * Shows the logged-in user's profile and lets the user choose a different language, which is
 * stored only when saved. The chosen culture lives in a private reactive container separate from
 * the user record. That container is seeded from and follows the user's locale, the language
 * command overwrites it from a modal picker, and the save command writes it back through the user
 * service. A derived stream that compares the container with the saved locale drives both the save
 * command's enabled state and a warning message. Profile fields are bound to the display
 * properties in WhenActivated, tied to that activation's disposables.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Business.Contract.Service.User;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Formatter;
using Presentation.Contract.Manager;
using Presentation.Extension;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Picker;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Presentation.Resources.i18n;
using System.Reactive.Disposables;

namespace Presentation.ViewModel.Account
{
    public class UserAccountSettingsViewModel : ActivableBaseViewModel
    {
        private readonly ReactiveCommand<Unit, Unit> _changeUserLanguageCommand;
        private readonly INavigationService _navigationService;
        private readonly IUserService _userService;
        private readonly IUserManager _userManager;
        private readonly ICultureManager _cultureManager;
        private readonly IFormatter<CultureInfo> _cultureInfoFormatter;
        /// <summary>
        /// Builds the picker screen from the options collection and optional picker options, here
        /// carrying the picker title.
        /// </summary>
        private readonly Func<ReadOnlyObservableCollection<LanguageOption>, PickerViewModel.PickerOptions?, PickerViewModel<LanguageOption>> _languagePickerViewModelFactory;
        /// <summary>
        /// Holds the pending language choice so the user's locale is untouched until save. The
        /// picker command writes it, and the save command reads it.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        /// <summary>
        /// True while the pending culture's string form differs from the user's locale. Comparing
        /// strings makes two CultureInfo instances with the same name count as equal, and null on
        /// both sides count as unchanged.
        /// </summary>
        private readonly IObservable<bool> _languagePreferencesChanged;
        private readonly ReactiveCommand<Unit, Unit> _saveCommand;
        private readonly ReactiveCommand<Unit, Unit> _closeCommand;

        [Reactive] public InformativeMessage WarningMessage { get; private set; }
        [Reactive] public Func<Stream> UserProfilePicture { get; private set; }
        [Reactive] public string UserInitials { get; private set; }
        [Reactive] public string UserName { get; private set; }
        [Reactive] public string UserEmailAddress { get; private set; }
        [Reactive] public string UserLanguage { get; private set; }
        public ReactiveCommand<Unit, Unit> ChangeUserLanguageCommand => _changeUserLanguageCommand;
        public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;
        public ReactiveCommand<Unit, Unit> CloseCommand => _closeCommand;

        public UserAccountSettingsViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IUserService userService,
            IUserManager userManager,
            ICultureManager cultureManager,
            IFormatter<CultureInfo> cultureInfoFormatter,
            Func<ReadOnlyObservableCollection<LanguageOption>, PickerViewModel.PickerOptions?, PickerViewModel<LanguageOption>> languagePickerViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            userService.AssertNotNull(nameof(userService));
            userManager.AssertNotNull(nameof(userManager));
            cultureManager.AssertNotNull(nameof(cultureManager));
            cultureInfoFormatter.AssertNotNull(nameof(cultureInfoFormatter));
            languagePickerViewModelFactory.AssertNotNull(nameof(languagePickerViewModelFactory));

            _navigationService = navigationService;
            _userService = userService;
            _userManager = userManager;
            _cultureManager = cultureManager;
            _cultureInfoFormatter = cultureInfoFormatter;
            _languagePickerViewModelFactory = languagePickerViewModelFactory;
            _propertyIsolationContainer = new PropertyIsolationContainer();

            // Re-evaluated whenever either the pending culture or the user's locale changes,
            // including the first values of both.
            _languagePreferencesChanged = this.WhenAnyValue(
                t => t._propertyIsolationContainer.SelectedCultureInfo,
                t => t._userManager.LoggedInUser.Locale,
                (selectedCulture, userCulture) => selectedCulture?.ToString() != userCulture?.ToString());

            // Every locale value, including the first, overwrites the pending selection. An
            // unsaved choice is replaced if the user's locale changes while the screen is open.
            this.WhenAnyValue(t => t._userManager.LoggedInUser.Locale)
                .BindTo(this, t => t._propertyIsolationContainer.SelectedCultureInfo)
                .DisposeWith(Disposables);

            _changeUserLanguageCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Change language");

                    // Supported cultures are copied into a new collection and turned into options
                    // whose Id is the culture name and whose Text is the formatted name. The
                    // options are ordered by that text, and each run of the command adds this
                    // subscription to Disposables until the view model is disposed.
                    new ObservableCollection<CultureInfo>(_cultureManager.SupportedCultures)
                        .ToObservableChangeSet()
                        .Transform(ci => new LanguageOption(ci.ToString(), _cultureInfoFormatter.Format(ci), ci))
                        .Sort(SortExpressionComparer<LanguageOption>.Ascending(c => c.Text))
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .Bind(out var changeLanguageOptions)
                        .Subscribe()
                        .DisposeWith(Disposables);

                    var pickerViewModel = _languagePickerViewModelFactory(
                        changeLanguageOptions,
                        PickerViewModel.PickerOptions.From(Strings.UserAccountSettingsLanguagePickerTitle));

                    // Subscribing to the first picker action before presenting the modal means a
                    // result emitted during or right after presentation is not missed. Awaiting
                    // the task after presentation then waits for the user's choice.
                    var pickerResultTask = pickerViewModel.ActionObservable.FirstAsync().ToTask();

                    await _navigationService.PresentModalAsync(pickerViewModel);

                    var pickerResult = await pickerResultTask;

                    // Only a Set result replaces the pending culture. Any other action leaves the
                    // current selection, and nothing is stored until the save command runs.
                    if (pickerResult.Action == DataInputResultAction.Set)
                    {
                        _propertyIsolationContainer.SelectedCultureInfo = pickerResult.Value.Option;
                    }
                })
                .HandleException(this);

            // Save can execute only while the pending culture differs from the saved locale, with
            // that state delivered on the main thread scheduler.
            var isSaveButtonEnabled = _languagePreferencesChanged
                .ObserveOn(SchedulerProvider.MainThreadScheduler);

            _saveCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {

                    EventTracker.UserEvent("Save");

                    // Only the locale is sent, taken from the pending selection. If the update
                    // throws, the following pop does not run and the screen stays open.
                    await _userService.UpdateUserAsync(_userManager.LoggedInUser, new UserUpdate { Locale = _propertyIsolationContainer.SelectedCultureInfo });

                    await _navigationService.PopNavigationStackAsync();
                }, isSaveButtonEnabled)
                .HandleException(this);

            // Leaves without saving, so a pending language choice is discarded.
            _closeCommand = ReactiveCommand
                .CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Back");

                    return _navigationService.PopNavigationStackAsync();
                })
                .HandleException(this);
        }

        /// <summary>
        /// Every binding below is added to the disposables passed for this activation rather than
        /// to the view model's own Disposables.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Initials are the first character of the display name, or empty for a null or empty
            // name. For example, a name starting with "M" gives "M".
            this.WhenAnyValue(t => t._userManager.LoggedInUser.DisplayName)
                .Select(name => string.IsNullOrEmpty(name) ? string.Empty : name.Substring(0, 1))
                .BindTo(this, t => t.UserInitials, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

            this.WhenAnyValue(t => t._userManager.LoggedInUser.ImageStream)
                .BindTo(this, t => t.UserProfilePicture, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

            this.WhenAnyValue(t => t._userManager.LoggedInUser.DisplayName)
                .BindTo(this, t => t.UserName, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

            this.WhenAnyValue(t => t._userManager.LoggedInUser.Email)
                .BindTo(this, t => t.UserEmailAddress, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

            // Null selections are skipped, so UserLanguage keeps its previous text instead of
            // being cleared. Other values are shown through the same formatter that produces the
            // picker option text.
            this.WhenAnyValue(t => t._propertyIsolationContainer.SelectedCultureInfo)
                .Where(ci => ci != null)
                .Select(_cultureInfoFormatter.Format)
                .BindTo(this, t => t.UserLanguage, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

            // Shows the informational warning while the pending language differs from the saved
            // one. The warning is cleared once they match again, for example after picking the
            // current locale back.
            _languagePreferencesChanged
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(changed =>
                {
                    if (!changed)
                    {
                        WarningMessage = null;
                        return;
                    }

                    WarningMessage = InformativeMessage.Info(Strings.UserAccountSettingsLocalLanguageOverrideWarningMessage);
                })
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Holds the pending culture as a reactive property, so the WhenAnyValue expressions that
        /// reach through this container react when the picker command sets it.
        /// </summary>
        private class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public CultureInfo SelectedCultureInfo { get; set; }
        }

        /// <summary>
        /// One picker entry per supported culture: Id is the culture name, Text is the display text
        /// used for sorting, and Option is the culture applied when the picker returns Set.
        /// </summary>
        public class LanguageOption : BaseOptionViewModel
        {
            public override string Id { get; }
            public override string Text { get; }
            public CultureInfo Option { set; get; }

            public LanguageOption(string id, string text, CultureInfo option)
            {
                Id = id;
                Text = text;
                Option = option;
            }
        }
    }
}
