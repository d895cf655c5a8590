/*
 * FAQ support decorator that runs the base configuration-loading step before forwarding
 * DismissAsync and DisplayAsync to the wrapped IFAQSupportService. Whether anything is actually
 * fetched depends on the policy dictionary the subclass supplies, keyed by these method names.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Support.Contract.Service;
using Business.Contract.Model.Support.Configuration;
using Business.Contract.Service.Support;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Manager;

namespace Presentation.Implementation.ApplicationService.Support
{
    public abstract class BaseConfigurationLoaderFAQSupportServiceDecorator : BaseConfigurationLoaderDecorator, IFAQSupportService
    {
        private readonly IFAQSupportService _faqSupportService;

        #region Constructors

        protected BaseConfigurationLoaderFAQSupportServiceDecorator(
            ILogger logger,
            IErrorTracker errorTracker,
            IUserManager userManager,
            ISupportConfigurationService supportConfigurationService,
            IDictionary<string, ConfigurationLoadingPolicy> configurationLoadingDefinition,
            IFAQSupportService faqSupportService) :
                base(logger, errorTracker, userManager, supportConfigurationService, configurationLoadingDefinition)
        {
            faqSupportService.AssertNotNull(nameof(faqSupportService));

            _faqSupportService = faqSupportService;
        }

        #endregion

        #region IFAQSupportService

        /// <summary>
        /// Read straight from the wrapped service, with no configuration loading.
        /// </summary>
        public bool IsDisplayed => _faqSupportService.IsDisplayed;

        public virtual async Task DismissAsync()
        {
            // Loading comes first and swallows non-authentication errors, so the wrapped call
            // still runs when loading fails.
            await LoadConfigurationIfNeededAsync();
            await _faqSupportService.DismissAsync();
        }

        public virtual async Task DisplayAsync()
        {
            await LoadConfigurationIfNeededAsync();
            await _faqSupportService.DisplayAsync();
        }

        #endregion
    }
}
