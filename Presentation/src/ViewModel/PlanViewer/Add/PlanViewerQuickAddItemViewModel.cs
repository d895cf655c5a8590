/*
 * Backs a quick-add dialog in the plan viewer. While active, it shows a title built from the item
 * profile's subcategory, the profile title, the context location's title and a label for the add
 * button, and it offers four commands. Each command records a user event and pops the navigation
 * stack. The three choice commands then push a QuickAddItemAction to the injected observer and
 * complete it, while cancel only completes it. Bindings exist only during activation, are torn
 * down with its disposables, and deliver their values on the main-thread scheduler.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Item.Profile;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.PlanViewer.Add
{
    public class PlanViewerQuickAddItemViewModel : ContextualActivableBaseViewModel<ILocationContext>
    {
        private readonly INavigationService _navigationService;
        private readonly IItemProfile _planViewerItemProfile;
        /// <summary>
        /// Carries the user's choice back to whoever opened the dialog; every command calls
        /// OnCompleted on it after the stack is popped.
        /// </summary>
        private readonly IObserver<QuickAddItemAction> _actionObserver;

        public PlanViewerQuickAddItemViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            ILocationContext context,
            INavigationService navigationService,
            IItemProfile planViewerItemProfile,
            IObserver<QuickAddItemAction> actionObserver)
            : base(logger, schedulerProvider, eventTracker, errorTracker, context)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            planViewerItemProfile.AssertNotNull(nameof(planViewerItemProfile));
            actionObserver.AssertNotNull(nameof(actionObserver));

            _navigationService = navigationService;
            _planViewerItemProfile = planViewerItemProfile;
            _actionObserver = actionObserver;

            _changeItemProfileCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Change item profile");

                // The pop is awaited before the observer hears the choice, so anything the
                // subscriber does in response runs with this dialog already off the stack.
                await _navigationService.PopNavigationStackAsync(false);

                _actionObserver.OnNext(QuickAddItemAction.ChangeItemProfile);
                _actionObserver.OnCompleted();
            })
                .HandleException(this);

            _changeLocationCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Change location");

                await _navigationService.PopNavigationStackAsync(false);

                _actionObserver.OnNext(QuickAddItemAction.ChangeLocation);
                _actionObserver.OnCompleted();
            })
                .HandleException(this);

            _addItemCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Add item");

                await _navigationService.PopNavigationStackAsync(false);

                _actionObserver.OnNext(QuickAddItemAction.AddItem);
                _actionObserver.OnCompleted();
            })
                .HandleException(this);

            _cancelCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Cancel");

                await _navigationService.PopNavigationStackAsync(false);

                // Cancel sends no value, only completion, so a subscriber tells a cancel from a
                // choice by seeing OnCompleted without a preceding OnNext.
                _actionObserver.OnCompleted();
            })
                .HandleException(this);
        }

        #region Properties

        [Reactive]
        public string Title { get; private set; }

        [Reactive]
        public string ItemProfileTitle { get; private set; }

        [Reactive]
        public string LocationName { get; private set; }

        [Reactive]
        public string AddItemActionTitle { get; private set; }

        public ReactiveCommand<Unit, Unit> ChangeItemProfileCommand => _changeItemProfileCommand;
        public ReactiveCommand<Unit, Unit> ChangeLocationCommand => _changeLocationCommand;
        public ReactiveCommand<Unit, Unit> AddItemCommand => _addItemCommand;
        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        private readonly ReactiveCommand<Unit, Unit> _changeItemProfileCommand;
        private readonly ReactiveCommand<Unit, Unit> _changeLocationCommand;
        private readonly ReactiveCommand<Unit, Unit> _addItemCommand;
        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;

        #endregion

        /// <summary>
        /// Calling the base first keeps its activation work in place before the bindings below are
        /// added to the same disposables.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // WhenAnyValue follows the whole path from the private profile field, so a change to
            // the subcategory title re-formats the dialog title. For example, a subcategory titled
            // "Pumps" fills the format placeholder of PlanViewerQuickAddItemDialogTitle with
            // "Pumps".
            this.WhenAnyValue(x => x._planViewerItemProfile.Subcategory.Title)
                .Select(subcategoryTitle => string.Format(Strings.PlanViewerQuickAddItemDialogTitle, subcategoryTitle))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Title)
            .DisposeWith(disposables);

            // Chooses the confirm button's label from the profile's item type.
            this.WhenAnyValue(x => x._planViewerItemProfile.ItemType)
                .Select(itemType =>
                {
                    // Only processes get a "next action" label; every other item type shows
                    // the save label.
                    if (itemType == ItemType.Process)
                    {
                        return Strings.AddProcessNextActionTitle;
                    }
                    else
                    {
                        return Strings.ButtonSaveTitle;
                    }
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.AddItemActionTitle)
            .DisposeWith(disposables);

            // Mirrors the profile's own title unchanged, only moved onto the main thread.
            this.WhenAnyValue(x => x._planViewerItemProfile.ItemProfileTitle)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ItemProfileTitle)
                .DisposeWith(disposables);

            // Reads the location from the shared location context rather than from the item
            // profile, so it tracks whatever location that context currently holds.
            this.WhenAnyValue(x => x.Context.Location.Title)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.LocationName)
                .DisposeWith(disposables);
        }
    }
}
