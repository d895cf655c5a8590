/*
 * Guards issue status changes behind an optional identity re-check, using the same rules as the
 * form status variant. ShouldAuthenticate depends only on the company's reauthentication flag,
 * CanAuthenticate lets the operation proceed when that flag is off or when the device is
 * registered with at least one enabled mode, and AuthenticateAsync requests biometric or passcode
 * confirmation. The context argument is accepted but not read.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Authentication;
using Business.Contract.Service.Authentication;
using Business.Contract.Service.Company;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Service.AuthenticatedOperation;
using MessageResource = Presentation.Resources.i18n.Strings;

namespace Presentation.Implementation.Presentation.Service.AuthenticatedOperation
{
    /// <inheritdoc cref="IAuthenticatedOperationService{TContext}" />
    /// <inheritdoc cref="IAuthenticatedOperationService{TContext, TAuthenticationResult}" />
    public class
        IssueStatusChangeAuthenticatedOperationService : IAuthenticatedOperationService<IIssueStatusChangeOperationContext>,
                                                         IAuthenticatedOperationService<IIssueStatusChangeOperationContext, EmptyAuthenticationResult>
    {
        private readonly ILogger _logger;
        private readonly IDeviceAuthenticationService _deviceAuthenticationService;
        private readonly IDeviceRegistrationService _deviceRegistrationService;
        private readonly ICompanyService _companyService;

        public IssueStatusChangeAuthenticatedOperationService(ILogger logger,
                                                              IDeviceAuthenticationService deviceAuthenticationService,
                                                              IDeviceRegistrationService deviceRegistrationService,
                                                              ICompanyService companyService)
        {
            logger.AssertNotNull(nameof(logger));
            deviceAuthenticationService.AssertNotNull(nameof(deviceAuthenticationService));
            deviceRegistrationService.AssertNotNull(nameof(deviceRegistrationService));
            companyService.AssertNotNull(nameof(companyService));

            _logger = logger;
            _deviceAuthenticationService = deviceAuthenticationService;
            _deviceRegistrationService = deviceRegistrationService;
            _companyService = companyService;
        }

        /// <summary>
        /// Produces a single value after both inner observables complete, e.g. flag off gives true
        /// even on an unregistered device, flag on with an unregistered device gives false.
        /// </summary>
        public IObservable<bool> CanAuthenticate(IIssueStatusChangeOperationContext context)
        {
            return Observable.CombineLatest(Observable.FromAsync(async () =>
            {
                // Check whether device is registered
                var deviceRegistered = await _deviceRegistrationService.IsDeviceRegisteredAsync();

                // Check whether device has any authentication modes to use
                var enabledModes = await _deviceAuthenticationService.GetEnabledAuthenticationModesAsync();

                // Both conditions must hold; enabled modes on an unregistered device still give
                // false.
                return deviceRegistered && enabledModes.Any();
            }),
                                             ShouldAuthenticate(context),
                (x, shouldAuthenticate) => !shouldAuthenticate || x);
        }

        /// <summary>
        /// Company information is fetched again on every subscription rather than cached here.
        /// </summary>
        public IObservable<bool> ShouldAuthenticate(IIssueStatusChangeOperationContext context)
        {
            return Observable.FromAsync(async () =>
            {
                // Load company information
                var company = await _companyService.GetCompanyInformationAsync(false);
                // A null company or null authentication options both yield false instead of
                // throwing.
                return company?.AuthenticationOptions?.ReauthenticationEnabled is true;
            });
        }

        public async Task<EmptyAuthenticationResult> AuthenticateAsync(IIssueStatusChangeOperationContext context)
        {
            try
            {
                // The prompt lists biometric and passcode as acceptable ways to confirm identity.
                await _deviceAuthenticationService.AuthenticateAsync(new AuthenticationConfiguration
                {
                    AuthenticationModes = new[] {AuthenticationMode.Biometric, AuthenticationMode.Passcode},
                    Message = MessageResource.ConfirmUserIdentityMessage
                });
            }
            catch (global::ApplicationService.Contract.Authentication.AuthenticationFailedException e)
            {
                // Rethrows as the presentation-layer exception type so callers need not reference
                // the application-layer one; the cause is kept as the inner exception.
                throw new global::Presentation.Contract.Service.AuthenticatedOperation.AuthenticationFailedException("Authentication Failed", e);
            }

            // Reaching this line means authentication succeeded; the default result carries no
            // information.
            return default;
        }
    }
}
