/*
 * Supplies the shared base for pages that view or edit a single link field: it checks and keeps
 * the navigation service and the wrapper, and exposes both to derived classes. It also builds the
 * back command, which records a user event and pops the navigation stack. Derived classes add
 * their own state and commands on top.
 */
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.Extension;
using ReactiveUI;

namespace Presentation.ViewModel.LinkField.ViewEdit
{
    public abstract class BaseViewEditLinkViewModel : ActivableBaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly LinkFieldWrapper _linkFieldWrapper;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;

        protected BaseViewEditLinkViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            LinkFieldWrapper linkFieldWrapper)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull("navigationService");
            linkFieldWrapper.AssertNotNull("linkFieldWrapper");

            _navigationService = navigationService;
            _linkFieldWrapper = linkFieldWrapper;

            // The pop is the command's task, so the command reports executing until navigation
            // finishes. No can-execute stream is given, so back is enabled whenever the command is
            // not already running.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");
                return _navigationService.PopNavigationStackAsync(false);
            });
        }

        protected INavigationService NavigationService => _navigationService;

        protected LinkFieldWrapper LinkFieldWrapper => _linkFieldWrapper;

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;
    }
}
