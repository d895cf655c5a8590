/*
 * Android subclass of the shared Freshchat FAQ decorator, bound to
 * AndroidFreshchatFAQSupportService. It passes every constructor dependency to the base unchanged.
 * Its only added behaviour is forwarding the identifier given to SetUserExternalId to the
 * service's SetRestoreId.
 */
using ApplicationService.Support.Freshchat;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Manager;
using Presentation.Implementation.ApplicationService.Support;
using Business.Contract.Service.Support;
using Common.Contract.Logger;

namespace TalreRen.Forms.Droid.Implementation.ApplicationService.Support
{
    public class AndroidFreshchatFAQSupportServiceDecorator : FreshchatConfigurationLoaderFAQSupportServiceDecorator<AndroidFreshchatFAQSupportService>
    {
        public AndroidFreshchatFAQSupportServiceDecorator(ILogger logger, IErrorTracker errorTracker, IUserManager userManager, AndroidFreshchatFAQSupportService faqSupportService, ISupportConfigurationService supportConfigurationService) : 
            base(logger, errorTracker, userManager, faqSupportService, supportConfigurationService)
        {
        }

        protected override void SetUserExternalId(string restoreId)
        {
            FreshchatFAQSupportService.SetRestoreId(restoreId);
        }
    }
}
