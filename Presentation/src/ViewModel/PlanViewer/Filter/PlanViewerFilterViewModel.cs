/*
 * Holds the plan viewer's closed-items filter flag and exposes a command that records the user's
 * choice with the event tracker and then stores it in ShowClosedItems.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive;

namespace Presentation.ViewModel.PlanViewer.Filter
{
    public class PlanViewerFilterViewModel : BaseViewModel
    {
        /// <summary>
        /// Only the command below assigns this, and the Reactive attribute makes each assignment
        /// raise change notification.
        /// </summary>
        [Reactive]
        public bool ShowClosedItems { get; private set; }

        private readonly ReactiveCommand<bool, Unit> _setShowClosedItemsCommand;
        public ReactiveCommand<bool, Unit> SetShowClosedItemsCommand => _setShowClosedItemsCommand;

        public PlanViewerFilterViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker)
        : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            _setShowClosedItemsCommand = ReactiveCommand.Create<bool>(showClosedItems =>
            {
                // The message reads like "showClosedItems = True", because nameof yields the
                // lambda parameter's name and the bool formats as True or False.
                EventTracker.UserEvent($"{nameof(showClosedItems)} = {showClosedItems}");
                ShowClosedItems = showClosedItems;
            });
        }
    }
}
