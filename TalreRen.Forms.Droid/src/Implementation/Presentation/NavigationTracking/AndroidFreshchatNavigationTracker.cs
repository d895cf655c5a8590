/*
 * Navigation tracker whose Track override sends each event it is given to Freshchat through the
 * messenger service's TrackEvent. The event name and metadata are passed unchanged.
 */
using System.Collections.Generic;
using ApplicationService.Support.Freshchat;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Implementation.Presentation.NavigationTracking;

namespace TalreRen.Forms.Droid.Implementation.Presentation.NavigationTracking
{
    public class AndroidFreshchatNavigationTracker : BaseNavigationTracker
    {
        private readonly AndroidFreshchatMessengerSupportService _freshchatMessengerSupportService;

        public AndroidFreshchatNavigationTracker(ILogger logger, INavigationTrackerDelegate navigationTrackerDelegate, AndroidFreshchatMessengerSupportService freshchatMessengerSupportService) : base(logger, navigationTrackerDelegate)
        {
            freshchatMessengerSupportService.AssertNotNull(nameof(freshchatMessengerSupportService));
            _freshchatMessengerSupportService = freshchatMessengerSupportService;
        }

        protected override void Track(string eventName, IDictionary<string, string> metaData)
        {
            _freshchatMessengerSupportService.TrackEvent(eventName, metaData);
        }
    }
}
