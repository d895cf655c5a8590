/*
 * Freshchat-specific FAQ decorator that loads support configurations only for DisplayAsync, once
 * per logged-in user. It passes the newest Freshchat restore id to the subclass through
 * SetUserExternalId before the FAQ is shown. The wrapped service is also kept as its concrete
 * generic type, so subclasses can reach type-specific members through FreshchatFAQSupportService.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Support.Contract.Service;
using Business.Contract.Model.Support;
using Business.Contract.Model.Support.Configuration;
using Business.Contract.Service.Support;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Manager;

namespace Presentation.Implementation.ApplicationService.Support
{
    public abstract class FreshchatConfigurationLoaderFAQSupportServiceDecorator<TFreshchatFAQSupportService> :
        BaseConfigurationLoaderFAQSupportServiceDecorator
        where TFreshchatFAQSupportService : class, IFAQSupportService
    {
        /// <summary>
        /// Shared by all instances; DisplayAsync is the only key, so DismissAsync never triggers a
        /// fetch.
        /// </summary>
        private static IDictionary<string, ConfigurationLoadingPolicy> _loadingPolicy =
            new Dictionary<string, ConfigurationLoadingPolicy>()
            {
                { nameof(DisplayAsync), ConfigurationLoadingPolicy.Once }
            };

        private readonly TFreshchatFAQSupportService _faqSupportService;

        #region Constructors

        public FreshchatConfigurationLoaderFAQSupportServiceDecorator(
            ILogger logger,
            IErrorTracker errorTracker,
            IUserManager userManager,
            TFreshchatFAQSupportService faqSupportService,
            ISupportConfigurationService supportConfigurationService) :
                base(logger, errorTracker, userManager, supportConfigurationService, _loadingPolicy, faqSupportService)
        {
            faqSupportService.AssertNotNull(nameof(faqSupportService));

            _faqSupportService = faqSupportService;
        }

        #endregion

        #region Properties

        protected TFreshchatFAQSupportService FreshchatFAQSupportService => _faqSupportService;

        #endregion

        #region Abstract

        protected abstract void SetUserExternalId(string restoreId);

        #endregion

        #region BaseConfigurationLoaderDecorator

        protected override Task OnConfigurationsLoadedAsync(IEnumerable<ISupportConfiguration> configurations, string methodName)
        {
            // Checks the caller name, since the hook is tied to DisplayAsync, the only method in
            // the policy map.
            if (methodName == nameof(DisplayAsync))
            {
                // Takes the most recently created configuration whose provider is Freshchat; of
                // two Freshchat entries, the one with the later CreatedDate wins. The result is
                // null when none match.
                var freshchatConfigurationsToUse =
                    configurations?.OrderByDescending(c => c.CreatedDate)
                        .FirstOrDefault(c => c.Provider == SupportProvider.Freshchat);

                // Only a configuration carrying a FreshchatSupportConfiguration payload yields a
                // restore id; a null result or another payload type leaves the subclass untouched.
                if (freshchatConfigurationsToUse is ISupportConfiguration<global::Business.Contract.Model.Support.Configuration.FreshchatSupportConfiguration> freshchatConfiguration)
                {
                    SetUserExternalId(freshchatConfiguration.Configuration.RestoreId);
                }
            }

            return Task.CompletedTask;
        }

        #endregion
    }
}
