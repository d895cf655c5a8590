/*
 * Deletes a location only when nothing is attached to it and the user confirms. It takes the first
 * emitted snapshot of the location's issues and of its processes from the location service's
 * observables. If either snapshot is non-empty, it logs and returns false without any dialog.
 * Otherwise an are-you-sure dialog decides, and only the "ok" button removes the location.
 */
using Business.Contract.Model.Location;
using Business.Contract.Service.Location;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Deleter;
using Presentation.Contract.EventTracking;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Dialog;
using Presentation.Contract.Factory.Dialog;

namespace Presentation.Implementation.Presentation.Deleter
{
    public class LocationDeleter : IEntityDeleter<ILocation>
    {
        private readonly ILogger _logger;
        private readonly IEventTracker _eventTracker;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        private readonly ILocationService _locationService;

        public LocationDeleter(ILogger logger, IEventTracker eventTracker, IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory, ILocationService locationService)
        {
            eventTracker.AssertNotNull(nameof(eventTracker));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            locationService.AssertNotNull(nameof(locationService));

            _logger = logger;
            _eventTracker = eventTracker;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
            _locationService = locationService;
        }

        public async Task<bool> TryDeleteAsync(ILocation location)
        {
            _logger.Info("Issue deletion operation started");

            // FirstAsync waits for one emission and then stops observing, so each result is a
            // point-in-time snapshot; the two queries run one after the other.
            var locationIssueAggregates = await _locationService.ObserveIssues(location).FirstAsync();
            var locationProcessAggregates = await _locationService.ObserveProcesses(location).FirstAsync();

            // Either kind of attached item blocks deletion; unlike the issue and process deleters,
            // the user gets no dialog here, only a log entry.
            if (locationIssueAggregates.Any() || locationProcessAggregates.Any())
            {
                _logger.Info("Items are attached to the location, cannot delete");
            }
            else
            {
                _eventTracker.UserEvent("Asking for user's confirmation.");

                var dialogResult = await _dialogService.ShowAsync(
                    _dialogConfigurationFactory.CreateAreYouSureConfirmationDialog(okButtonId: "ok",
                        cancelButtonId: "cancel"));

                // A dialog closed with no clicked button has a null ButtonClicked and falls to the
                // cancel branch.
                if (dialogResult.ButtonClicked?.Id == "ok")
                {
                    _eventTracker.UserEvent("Confirmed.");
                    await _locationService.RemoveLocationAsync(location);
                    return true;
                }
                else
                {
                    _eventTracker.UserEvent("Cancelled.");
                }
            }
            
            // False means either items were attached or the user cancelled.
            return false;
        }
    }
}
