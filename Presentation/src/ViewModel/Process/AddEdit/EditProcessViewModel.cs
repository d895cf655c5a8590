/*
 * View model for editing an existing process taken from the process context. It starts from the
 * process's current external reference and lets the input method replace it. Its title is built
 * from the process template's category and the process profile's title. Save sends only the
 * external reference to the process service, leaves the screen and passes the updated process to
 * the optional observer. A confirmed cancel leaves the screen and completes that observer. The
 * input-method subscription lives for the view model's lifetime, while the title bindings are
 * rebuilt on each activation.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Contexts;
using ReactiveUI.Validation.Helpers;
using ReactiveUI.Validation.Abstractions;
using Presentation.ViewModel.Common.InputMethod;
using System.Linq.Expressions;
using ApplicationService.Contract.Dialog;
using Presentation.Contract.Factory.Dialog;
using Humanizer;
using Presentation.Contract.Context;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
using System.Reactive.Linq;
using ReactiveUI;
using Presentation.Resources.i18n;
using Presentation.Extension;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using System.Reactive.Disposables;
using ApplicationService.Contract.Navigation;

namespace Presentation.ViewModel.Process.AddEdit
{
    public class EditProcessViewModel : ContextualActivableBaseViewModel<IProcessContext>, IValidatableViewModel
    {
        private readonly IProcessService _processService;

        private readonly INavigationService _navigationService;

        private readonly IInputMethod<string> _externalReferenceInputMethod;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        /// <summary>
        /// May be null. Every use below is null-conditional, so without an observer, saves and
        /// discards notify no one.
        /// </summary>
        private readonly IObserver<IProcess> _processUpdateObserver;

        public ValidationContext ValidationContext { get; }

        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveCommand<Unit, Unit> _saveCommand;

        [Reactive]
        public string Title { get; private set; }

        [Reactive]
        public string ProcessProfileTitle { get; private set; }

        [Reactive]
        public string OwnedByTeam { get; private set; }

        [Reactive]
        public string ExternalReference { get; protected set; }

        public IInputMethod<string> ExternalReferenceInputMethod => _externalReferenceInputMethod;

        public ValidationHelper ExternalReferenceRule { get; private set; }
        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;
        public ReactiveCommand<Unit, Unit> SaveCommand => _saveCommand;

        /// <summary>
        /// The observer is optional: it gets the updated process on save and completes on discard.
        /// </summary>
        public EditProcessViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IProcessContext processContext,
            IProcessService processService,
            INavigationService navigationService,
            IInputMethod<string> externalReferenceInputMethod,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            IObserver<IProcess> processUpdateObserver = null
            ) : base(logger, schedulerProvider, eventTracker, errorTracker, processContext)
        {
            processService.AssertNotNull(nameof(processService));
            navigationService.AssertNotNull(nameof(navigationService));
            externalReferenceInputMethod.AssertNotNull(nameof(externalReferenceInputMethod));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));

            _processService = processService;
            _navigationService = navigationService;
            _externalReferenceInputMethod = externalReferenceInputMethod;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
            _processUpdateObserver = processUpdateObserver;

            // Seeded from the process so the input shows the stored reference before the input
            // method emits anything. A save with no edits therefore resends the existing value.
            ExternalReference = processContext.Process.ExternalReference;
            ValidationContext = new ValidationContext();
            // Commands exist from construction so the view can bind to them before activation.
            _cancelCommand = ReactiveCommand.CreateFromTask(Cancel).HandleException(this);
            _saveCommand = ReactiveCommand.CreateFromTask(Save).HandleException(this);
        }

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Each emitted value overwrites the seeded reference on the main thread, where the
            // Fody-generated property raises its change notification for the view.
            _externalReferenceInputMethod.Data.Subscribe(x =>
            {
                SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
                {
                    ExternalReference = x.data;
                });
            }).DisposeWith(Disposables);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // WhenAnyValue re-emits whenever any link in the chain from Context to Category.Title
            // changes. The category title is passed as format argument 0 to the
            // EditProcessViewTitle resource string.
            this.WhenAnyValue(x => x.Context.Process.ProcessTemplate.Subcategory.Category.Title)
                .Select(subcategoryTitle => string.Format(Strings.EditProcessViewTitle, subcategoryTitle))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Title)
                .DisposeWith(disposables);

            // Tracks the profile title the same way, without formatting.
            this.WhenAnyValue(x => x.Context.Process.ProcessProfile.Title)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ProcessProfileTitle)
                .DisposeWith(disposables);
        }

        private async Task Cancel()
        {
            EventTracker.UserEvent("Discard");

            // The buttons use the ids "ok" and "cancel", and the check below compares against
            // "ok".
            var confirmationDialog = _dialogConfigurationFactory.CreateAreYouSureConfirmationDialog(null, null, "ok", "cancel");

            var dialogService = await _dialogService.ShowAsync(confirmationDialog);
            // If ButtonClicked is null or holds another id, the edit stays open and the observer
            // is not touched.
            if (dialogService.ButtonClicked?.Id == "ok")
            {
                await _navigationService.PopNavigationStackAsync(false);
                // The observer is completed only after the pop finishes, so if the pop throws, no
                // completion is signalled.
                _processUpdateObserver?.OnCompleted();
            }
        }

        private async Task Save()
        {
            EventTracker.UserEvent("Save");

            // Only ExternalReference is set on the update info. The returned process, not
            // Context.Process, is what gets reported to the observer.
            var process = await _processService.UpdateProcessAsync(Context.Process, new ProcessUpdateInfo { ExternalReference = ExternalReference });

            await _navigationService.PopNavigationStackAsync(false);
            // A save emits OnNext without OnCompleted, while a discard emits only OnCompleted. If
            // the update or the pop throws, neither is sent.
            _processUpdateObserver?.OnNext(process);
        }
    }
}
