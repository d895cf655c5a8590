/*
 * Base for decorators that fetch the logged-in user's support configurations before a decorated
 * call and hand them to a subclass. Each decorated method passes its own name to
 * LoadConfigurationIfNeededAsync, which looks up a loading policy in the dictionary given at
 * construction; a method missing from it loads nothing. Fetched configurations are cached in
 * _latestConfigurations with the user id they belong to. OnConfigurationsLoadedAsync runs only
 * after a real fetch, never on a cache hit. InvalidateLatestConfigurationCache clears the cache so
 * the next Once call fetches again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Business.Contract.Model.Support.Configuration;
using Business.Contract.Service.Support;
using Business.Extension;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Manager;

namespace Presentation.Implementation.ApplicationService.Support
{
    public abstract class BaseConfigurationLoaderDecorator
    {
        /// <summary>
        /// Always refetches on every call; Once reuses the cached list while the logged-in user id
        /// stays the same.
        /// </summary>
        public enum ConfigurationLoadingPolicy
        {
            Always,
            Once
        }

        private readonly ILogger _logger;
        private readonly IErrorTracker _errorTracker;
        private readonly IUserManager _userManager;
        private readonly ISupportConfigurationService _supportConfigurationService;
        /// <summary>
        /// Maps a caller method name, as produced by CallerMemberName, to its policy, so keys must
        /// match member names exactly.
        /// </summary>
        private readonly IDictionary<string, ConfigurationLoadingPolicy> _configurationLoadingDefinition;
        /// <summary>
        /// Cache of the last fetch and the user id it was fetched for, shared by every decorated
        /// method of one instance.
        /// </summary>
        private (string UserId, IEnumerable<ISupportConfiguration>? Configurations) _latestConfigurations;

        #region Constructors

        protected BaseConfigurationLoaderDecorator(
            ILogger logger,
            IErrorTracker errorTracker,
            IUserManager userManager,
            ISupportConfigurationService supportConfigurationService,
            IDictionary<string, ConfigurationLoadingPolicy> configurationLoadingDefinition)
        {
            logger.AssertNotNull(nameof(logger));
            errorTracker.AssertNotNull(nameof(errorTracker));
            userManager.AssertNotNull(nameof(userManager));
            supportConfigurationService.AssertNotNull(nameof(supportConfigurationService));
            configurationLoadingDefinition.AssertNotNull(nameof(configurationLoadingDefinition));

            _logger = logger;
            _errorTracker = errorTracker;
            _userManager = userManager;
            _supportConfigurationService = supportConfigurationService;
            _configurationLoadingDefinition = configurationLoadingDefinition;
        }

        #endregion

        #region Properties

        protected ILogger Logger => _logger;
        protected IErrorTracker ErrorTracker => _errorTracker;
        protected ISupportConfigurationService SupportConfigurationService => _supportConfigurationService;

        #endregion

        #region Abstract

        protected abstract Task OnConfigurationsLoadedAsync(IEnumerable<ISupportConfiguration> configurations, string methodName);

        #endregion

        #region Methods

        protected void InvalidateLatestConfigurationCache()
        {
            // A null list forces the next GetSupportConfigurationsAsync call to fetch, whatever
            // the policy or user id.
            _latestConfigurations = (string.Empty, null);
        }

        #endregion

        #region Private

        /// <summary>
        /// methodName defaults to the calling member's name, so a call from DisplayAsync looks up
        /// the key "DisplayAsync".
        /// </summary>
        protected async Task LoadConfigurationIfNeededAsync([CallerMemberName] string? methodName = null)
        {
            if (!_configurationLoadingDefinition.TryGetValue(methodName, out var policy))
            {
                return;
            }

            try
            {
                var (configurations, isUsingCache) =
                    await GetSupportConfigurationsAsync(policy);

                // A cache hit means the subclass already received this list, so the hook is
                // skipped; for example, a second DisplayAsync under Once for the same user returns
                // here.
                if (isUsingCache)
                {
                    return;
                }

                await OnConfigurationsLoadedAsync(configurations, methodName);
            }
            catch (Exception exception) when (exception.IsAuthenticationException())
            {
                // Authentication failures propagate to the caller of the decorated method.
                throw exception;
            }
            catch (Exception exception)
            {
                // Any other failure is reported and swallowed, so the caller still goes on to the
                // wrapped service call.
                ErrorTracker.NotifyAndTrackError(exception);
            }
        }

        private async Task<(IEnumerable<ISupportConfiguration> Configurations, bool UsingCache)>
            GetSupportConfigurationsAsync(ConfigurationLoadingPolicy policy)
        {
            var usingCache = true;
            // A fetch happens when the policy is Always, when the logged-in user id differs from
            // the cached one (another user, or no user), or when nothing is cached yet.
            if (policy == ConfigurationLoadingPolicy.Always ||
                _latestConfigurations.UserId != _userManager.LoggedInUser?.Id ||
                _latestConfigurations.Configurations == null)
            {
                usingCache = false;
                var configurations = await _supportConfigurationService.GetUserSupportConfigurationsAsync();
                // The user id is read again after the await, so the cache is keyed on whoever is
                // logged in when the fetch completes.
                _latestConfigurations = (_userManager.LoggedInUser?.Id, configurations);
            }

            var configurationsToReturn = _latestConfigurations.Configurations.ToList();
            return (configurationsToReturn ?? Enumerable.Empty<ISupportConfiguration>(), usingCache);
        }

        #endregion
    }
}
