/*
 * View model for confirming a new process before it is added. It shows a title supplied by the
 * delegate, shows the owning team when the user belongs to more than one team, and takes an
 * external reference typed through an input method. Save hands that reference to the delegate and
 * leaves the screen. Cancel asks for confirmation first, then tells the delegate to cancel and
 * leaves. Subscriptions set up on first activation live in Disposables for the view model's
 * lifetime, while the title binding is rebuilt on each activation.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Contexts;
using ReactiveUI.Validation.Helpers;
using ReactiveUI.Validation.Abstractions;
using Presentation.ViewModel.Common.InputMethod;
using System.Linq.Expressions;
using ApplicationService.Contract.Dialog;
using Presentation.Contract.Factory.Dialog;
using System.Reactive.Threading.Tasks;
using System.Reactive.Linq;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Common.Reactive.Extensions;
using Business.Contract.Model.Team;
using Presentation.Contract.Manager;
using System.Reactive.Disposables;
using Business.Contract.Model.Process;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.Process.AddEdit
{
    public class ConfirmAddingProcessViewModel : ActivableBaseViewModel, IValidatableViewModel
    {
        private readonly INavigationService _navigationService;

        private readonly IUserManager _userManager;
        private readonly IInputMethod<string> _externalReferenceInputMethod;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        /// <summary>
        /// The delegate supplies the title and performs the actual save or cancel. This view model
        /// keeps no process data of its own besides the reference.
        /// </summary>
        private readonly IConfirmAddingProcessViewModelDelegate _confirmAddingProcessViewModelDelegate;

        public ValidationContext ValidationContext { get; }

        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveCommand<Unit, Unit> _saveCommand;

        [Reactive]
        public string Title { get; private set; }

        [Reactive]
        public string OwnedByTeam { get; private set; }

        /// <summary>
        /// Starts as null and only changes when the input method emits, so a save before any input
        /// passes null to the delegate.
        /// </summary>
        [Reactive]
        public string ExternalReference { get; protected set; }

        public IInputMethod<string> ExternalReferenceInputMethod => _externalReferenceInputMethod;

        public ValidationHelper ExternalReferenceRule { get; private set; }
        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;
        public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;

        public ConfirmAddingProcessViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IUserManager userManager,
            IInputMethod<string> externalReferenceInputMethod,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            IConfirmAddingProcessViewModelDelegate confirmAddingProcessViewModelDelegate
            ) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            userManager.AssertNotNull(nameof(userManager));
            externalReferenceInputMethod.AssertNotNull(nameof(externalReferenceInputMethod));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            confirmAddingProcessViewModelDelegate.AssertNotNull(nameof(confirmAddingProcessViewModelDelegate));

            _navigationService = navigationService;
            _userManager = userManager;
            _externalReferenceInputMethod = externalReferenceInputMethod;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
            _confirmAddingProcessViewModelDelegate = confirmAddingProcessViewModelDelegate;

            ValidationContext = new ValidationContext();
            // Commands are built in the constructor rather than on activation, so a view can bind
            // to them as soon as the object exists.
            _cancelCommand = ReactiveCommand.CreateFromTask(Cancel).HandleException(this);
            _saveCommand = ReactiveCommand.CreateFromTask(Save).HandleException(this);
        }

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Every value the input method emits replaces ExternalReference on the main thread,
            // because the Fody-generated property raises change notifications that the view
            // observes.
            _externalReferenceInputMethod.Data.Subscribe(x =>
            {
                SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
                {
                    ExternalReference = x.data;
                });
            }).DisposeWith(Disposables);

            // Re-evaluated whenever the team count changes. With 1 team or none the label is an
            // empty string. With 3 teams it is the selected team's name, or null if no team is
            // selected.
            _userManager.UsersTeams.ObserveCount()
                .Select(teamCount => teamCount <= 1 ? string.Empty : _userManager.SelectedTeam?.Name)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.OwnedByTeam)
                .DisposeWith(Disposables);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Bound per activation and disposed with that activation's disposables, so the
            // delegate's title stream is only observed while the view is active.
            _confirmAddingProcessViewModelDelegate.ObserveTitle()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Title)
                .DisposeWith(disposables);
        }

        private async Task Cancel()
        {
            EventTracker.UserEvent("Discard");

            // The dialog gets no custom title or message, and its two buttons use the ids "ok" and
            // "cancel", which the check below relies on.
            var confirmationDialog = _dialogConfigurationFactory.CreateAreYouSureConfirmationDialog(null, null, "ok", "cancel");

            var dialogService = await _dialogService.ShowAsync(confirmationDialog);
            // If ButtonClicked is null or its id is anything other than "ok", nothing happens and
            // the screen stays open.
            if (dialogService.ButtonClicked?.Id == "ok")
            {
                // The delegate is cancelled before leaving, so if CancelAsync throws, the
                // navigation pop never runs.
                await _confirmAddingProcessViewModelDelegate.CancelAsync();
                await _navigationService.PopNavigationStackAsync(false);
            }
        }

        private async Task Save()
        {
            EventTracker.UserEvent("Save");

            // Sends whatever reference is current at the moment of the click. If SaveAsync throws,
            // the pop below is skipped and the screen stays open.
            await _confirmAddingProcessViewModelDelegate.SaveAsync(ExternalReference);

            await _navigationService.PopNavigationStackAsync(false);
        }
    }
}
