/*
 * Android subclass of the shared Freshchat messenger decorator, bound to
 * AndroidFreshchatMessengerSupportService. It supplies the base with the service's restore-id
 * stream and a way to set the user's external id together with its restore id.
 */
using ApplicationService.Support.Freshchat;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Manager;
using Presentation.Implementation.ApplicationService.Support;
using System;
using Business.Contract.Service.Support;
using Common.Contract.Logger;

namespace TalreRen.Forms.Droid.Implementation.ApplicationService.Support
{
    public class AndroidFreshchatMessengerSupportServiceDecorator : FreshchatConfigurationLoaderMessengerSupportServiceDecorator<AndroidFreshchatMessengerSupportService>
    {
        public AndroidFreshchatMessengerSupportServiceDecorator(ILogger logger, IErrorTracker errorTracker, IUserManager userManager, AndroidFreshchatMessengerSupportService messengerSupportService, ISupportConfigurationService supportConfigurationService) : 
            base(logger, errorTracker, userManager, messengerSupportService, supportConfigurationService)
        {
        }

        /// <summary>
        /// Passed through as it is, so each subscription goes directly to the service's stream of
        /// (ExternalId, RestoreId) pairs.
        /// </summary>
        protected override IObservable<(string ExternalId, string RestoreId)> RestoreId => FreshchatMessengerSupportService.RestoreId;

        protected override void SetUserExternalId(string externalId, string restoreId)
        {
            // Both values are forwarded unchanged in the same order.
            FreshchatMessengerSupportService.SetUserExternalId(externalId, restoreId);
        }
    }
}
