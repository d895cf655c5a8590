/*
 * Signs users in against a REST API by password, refresh token, JSON web token, passcode or push
 * approval, and turns each accepted login reply into a user entity. Every successful sign-in goes
 * through ProcessLoginInfoAsync, which builds the user, downloads its avatar into a stored
 * resource, synchronizes it, makes it the current and last logged-in user, and then emits on
 * AuthenticationSucessful. The multi-step flows share _authenticationAttemptId, so
 * AttemptToAuthenticateAsync must run first and the passcode, push-wait and email OTP calls reuse
 * its id. Most sign-in calls rewrap a 4xx ApiException as a method-specific exception, and other
 * failures pass through unchanged.
 */
using Business.Contract.Exceptions.Authentication;
using Business.Contract.Manager;
using Business.Contract.Model.Company;
using Business.Contract.Model.User;
using Business.Contract.Service.Authentication;
using Business.Context.Application;
using Business.Model.Entity.User;
using Business.Resource;
using Business.Contract.Service.Company;
using Business.Contract.Service.Resource;
using Common;
using Common.Contract.Logger;
using Common.Extension;
using Common.Http.Contract;
using Common.Query;
using Common.Reactive;
using Common.Reactive.Contract;
using Data.RestApi.Contract.Service.Authentication;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;
using Refit;
using System;
using System.IO;
using System.Net;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AuthenticationMethod = Business.Contract.Service.Authentication.AuthenticationMethod;

namespace Business.Service.Authentication
{
    /// <summary>
    /// The attempt id is instance state, so each instance tracks one multi-step attempt at a time,
    /// and a new call to AttemptToAuthenticateAsync replaces the previous id.
    /// </summary>
    internal class AuthenticationService : IAuthenticationService
    {
        private readonly ILogger _logger;

        private readonly IRestApiAuthenticationService _restApiAuthenticationService;
        private readonly IRestApiSingleSignOnService _restApiSingleSignOnService;
        private readonly IDeviceRegistrationService _deviceRegistrationService;
        private readonly ICompanyService _companyService;
        private readonly IHardwareBasedDeviceSignatureService _hardwareBasedDeviceSignatureService;
        private readonly IDocumentDownloaderService _documentDownloaderService;

        private readonly IApplicationContextProvider _applicationContextProvider;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IResourceService _resourceService;
        private readonly IEntityResourceIdentifier _entityResourceIdentifier;

        private readonly IEntitySynchronizer<IUser> _userSynchronizer;

        /// <summary>
        /// A plain Subject keeps no replay, so a subscriber only sees sign-ins that finish after it
        /// subscribes.
        /// </summary>
        private readonly ISubject<(AuthenticationFlowType, AuthenticationMethod, IUser)> _authenticationSucessfulSubject;

        /// <summary>
        /// Null until AttemptToAuthenticateAsync gets a reply; the follow-up calls wrap whatever
        /// value is here without checking it.
        /// </summary>
        private string _authenticationAttemptId;

        public AuthenticationService(ILogger logger,
            IRestApiAuthenticationService restApiAuthenticationService,
            IRestApiSingleSignOnService restApiSingleSignOnService,
            IDeviceRegistrationService deviceRegistrationService,
            ICompanyService companyService,
            IHardwareBasedDeviceSignatureService hardwareBasedDeviceSignatureService,
            IDocumentDownloaderService documentDownloaderService,
            IApplicationContextProvider applicationContextProvider,
            IBusinessContextManager businessContextManager,
            IResourceService resourceService,
            IEntityResourceIdentifier entityResourceIdentifier,
            IEntitySynchronizer<IUser> userSynchronizer)
        {
            // Each dependency is checked before any of them is stored.
            logger.AssertNotNull(nameof(logger));
            restApiAuthenticationService.AssertNotNull(nameof(restApiAuthenticationService));
            restApiSingleSignOnService.AssertNotNull(nameof(restApiSingleSignOnService));
            deviceRegistrationService.AssertNotNull(nameof(deviceRegistrationService));
            companyService.AssertNotNull(nameof(companyService));
            hardwareBasedDeviceSignatureService.AssertNotNull(nameof(hardwareBasedDeviceSignatureService));
            applicationContextProvider.AssertNotNull(nameof(applicationContextProvider));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            documentDownloaderService.AssertNotNull(nameof(documentDownloaderService));
            resourceService.AssertNotNull(nameof(resourceService));
            entityResourceIdentifier.AssertNotNull(nameof(entityResourceIdentifier));
            userSynchronizer.AssertNotNull(nameof(userSynchronizer));

            _logger = logger;

            _restApiAuthenticationService = restApiAuthenticationService;
            _restApiSingleSignOnService = restApiSingleSignOnService;
            _deviceRegistrationService = deviceRegistrationService;
            _companyService = companyService;
            _hardwareBasedDeviceSignatureService = hardwareBasedDeviceSignatureService;
            _documentDownloaderService = documentDownloaderService;

            _applicationContextProvider = applicationContextProvider;
            _businessContextManager = businessContextManager;
            _resourceService = resourceService;
            _entityResourceIdentifier = entityResourceIdentifier;

            _userSynchronizer = userSynchronizer;

            _authenticationSucessfulSubject = new Subject<(AuthenticationFlowType, AuthenticationMethod, IUser)>();
        }

        /// <summary>
        /// Emits after CurrentUser and LastLoggedInUser have already been updated, so handlers can
        /// read the new context.
        /// </summary>
        public IObservable<(AuthenticationFlowType, AuthenticationMethod, IUser)> AuthenticationSucessful => _authenticationSucessfulSubject;

        /// <summary>
        /// Starts from None so that a 404 from the single sign-on lookup leaves None in place and
        /// falls through to the company-based result, while any other error propagates; only Web
        /// yields a URL.
        /// </summary>
        public async Task<IUserAuthenticationMethod> GetUsersAuthenticationMethodAsync(string userName, CancellationToken? cancellationToken = null)
        {
            var authenticationMethod = Data.RestApi.Contract.Service.Authentication.AuthenticationMethod.None;

            try
            {
                authenticationMethod = await _restApiSingleSignOnService.GetUsersAuthenticationMethodAsync(userName, cancellationToken);
            }
            catch (ApiException exception) when (exception.StatusCode == HttpStatusCode.NotFound)
            {
                //RDRIVE-6345 Handle case were user was not found by falling back on the RDrive authentication
            }

            // Only Web gets a generated sign-on URL; None and every other value fall through to
            // the native method.
            if (authenticationMethod == Data.RestApi.Contract.Service.Authentication.AuthenticationMethod.Web)
            {
                var authenticationUrl = await _restApiSingleSignOnService.GenerateSingleSignOnWebAuthenticationUrlAsync(userName);
                return new WebAuthenticationMethod { WebAuthenticationUrl = authenticationUrl };
            }

            // The company's own authentication type is attached so the caller can tell how native
            // sign-in is set up for the company.
            var company = await _companyService.GetCompanyInformationAsync(true);
            return new RDriveAuthenticationMethod { CompanyAuthenticationType = company.AuthenticationType };
        }

        /// <summary>
        /// The try also covers ProcessLoginInfoAsync, so a 4xx ApiException raised there is
        /// reported the same way. For example, a 401 becomes
        /// AuthenticationIncorrectUserNameOrPasswordException, while a 500 reaches the caller as
        /// the original ApiException.
        /// </summary>
        public async Task AuthenticateWithPasswordAsync(string userName, string password, string clientId = null, CancellationToken? cancellationToken = null)
        {
            try
            {
                var loginInfo = await _restApiAuthenticationService.ClassicAuthenticateWithPasswordAsync(userName, password, clientId, cancellationToken);
                await ProcessLoginInfoAsync(loginInfo, Business.Contract.Service.Authentication.AuthenticationMethod.UsernamePassword);
            }
            catch (Exception e) when (IsAuthenticationFailedException(e))
            {
                throw new AuthenticationIncorrectUserNameOrPasswordException(e.Message, e);
            }
        }

        /// <summary>
        /// Same shape as the password flow, but failures are reported as
        /// AuthenticationIncorrectRefreshTokenException and the event carries RefreshToken.
        /// </summary>
        public async Task AuthenticateWithRefreshTokenAsync(string refreshToken, string userId, string clientId = null, CancellationToken? cancellationToken = null)
        {
            try
            {
                var loginInfo = await _restApiAuthenticationService.AuthenticateWithRefreshTokenAsync(refreshToken, userId, clientId, cancellationToken);
                await ProcessLoginInfoAsync(loginInfo, Business.Contract.Service.Authentication.AuthenticationMethod.RefreshToken);
            }
            catch (Exception e) when (IsAuthenticationFailedException(e))
            {
                throw new AuthenticationIncorrectRefreshTokenException(e.Message, e);
            }
        }

        /// <summary>
        /// Same shape as the password flow, with the token passed straight through and 4xx failures
        /// reported as AuthenticationIncorrectJsonWebTokenException.
        /// </summary>
        public async Task AuthenticateWithJsonWebTokenAsync(string jwt, string clientId = null, CancellationToken? cancellationToken = null)
        {
            try
            {
                var loginInfo = await _restApiAuthenticationService.AuthenticateWithJsonWebTokenAsync(jwt, clientId, cancellationToken);
                await ProcessLoginInfoAsync(loginInfo, Business.Contract.Service.Authentication.AuthenticationMethod.JsonWebToken);
            }
            catch (Exception e) when (IsAuthenticationFailedException(e))
            {
                throw new AuthenticationIncorrectJsonWebTokenException(e.Message, e);
            }
        }

        /// <summary>
        /// Starts a multi-step sign-in without logging the user in. It stores the attempt id, asks
        /// the server to push the attempt, and returns the server's HasRegisteredDevice flag,
        /// leaving the choice of next step to the caller.
        /// </summary>
        public async Task<bool> AttemptToAuthenticateAsync(string userName, string password, string clientId = null, CancellationToken? cancellationToken = null)
        {
            try
            {
                // Initial authentication attempt with username and password first
                var attempt = await _restApiAuthenticationService.AttemptToAuthenticateAsync(userName, password, clientId, cancellationToken);
                // Stored before the push request, so if that request fails the id is still kept
                // for the later passcode or email OTP calls. A 4xx from the push request is also
                // reported as a wrong username or password.
                _authenticationAttemptId = attempt.Id;
                _logger.Debug("Authentication attempt ID: " + attempt.Id);

                // The push request reuses the id just stored instead of the raw reply object.
                await _restApiAuthenticationService.RequestPushAuthenticationAsync(new AuthenticationAttempt(_authenticationAttemptId), cancellationToken);

                return attempt.HasRegisteredDevice;
            }
            catch (Exception e) when (IsAuthenticationFailedException(e))
            {
                throw new AuthenticationIncorrectUserNameOrPasswordException(e.Message, e);
            }
        }

        /// <summary>
        /// The device is registered only after the server accepts the passcode and before the user
        /// is processed. Because both steps sit inside the try, a 4xx from either of them is
        /// reported as AuthenticationIncorrectPasscodeException.
        /// </summary>
        public async Task AuthenticateWithPasscodeAsync(string passcode, CancellationToken? cancellationToken = null)
        {
            try
            {
                var loginInfo = await _restApiAuthenticationService.AuthenticateWithPasscodeAsync(new AuthenticationAttempt(_authenticationAttemptId), passcode, cancellationToken);

                // Register device only here
                await _deviceRegistrationService.RegisterDeviceAsync();

                await ProcessLoginInfoAsync(loginInfo, Business.Contract.Service.Authentication.AuthenticationMethod.Passcode);
            }
            catch (Exception e) when (IsAuthenticationFailedException(e))
            {
                throw new AuthenticationIncorrectPasscodeException(e.Message, e);
            }
        }

        /// <summary>
        /// Runs on the approving side. The given id, not the stored one, is encoded as UTF-8 and
        /// signed by the hardware-based signature service, then sent with this device's
        /// registration id and the signature in Base64. There is no exception wrapping here.
        /// </summary>
        public async Task ApprovePushAuthenticationAsync(string authenticationAttemptId, CancellationToken? cancellationToken = null)
        {
            var signature = await _hardwareBasedDeviceSignatureService.SignAsync(Encoding.UTF8.GetBytes(authenticationAttemptId));
            await _restApiAuthenticationService.ApprovePushAuthenticationAsync(new PushAuthenticationApprovalRequest
            {
                AuthenticationAttemptId = authenticationAttemptId,
                DeviceRegistrationId = await _deviceRegistrationService.GetDeviceRegistrationIdAsync(),
                Base64EncodedSignature = Convert.ToBase64String(signature)
            }, cancellationToken);
        }

        /// <summary>
        /// Waits on the server for the stored attempt to be approved, registers the device, then
        /// completes the login as PushApproval. With no catch here, errors reach the caller
        /// unwrapped.
        /// </summary>
        public async Task WaitPushAuthenticationApprovalAsync(CancellationToken? cancellationToken = null)
        {
            var loginInfo = await _restApiAuthenticationService.WaitPushAuthenticationApprovalAsync(new AuthenticationAttempt(_authenticationAttemptId), cancellationToken);

            // Register device only here
            await _deviceRegistrationService.RegisterDeviceAsync();

            await ProcessLoginInfoAsync(loginInfo, Business.Contract.Service.Authentication.AuthenticationMethod.PushApproval);
        }

        /// <summary>
        /// Only asks the server to send a one-time code for the stored attempt. Entering that code
        /// still goes through AuthenticateWithPasscodeAsync.
        /// </summary>
        public async Task RequestEmailOtpAsync(CancellationToken? cancellationToken = null)
        {
            await _restApiAuthenticationService.RequestEmailOtpAsync(new AuthenticationAttempt(_authenticationAttemptId), cancellationToken);
        }

        /// <summary>
        /// Every successful sign-in ends here. Steps run in a fixed order: build the user, fetch
        /// the avatar, synchronize, derive the flow type, update the context, and finally emit the
        /// event.
        /// </summary>
        private async Task ProcessLoginInfoAsync(ILoginInfo loginInfo, Business.Contract.Service.Authentication.AuthenticationMethod authenticationMethod)
        {
            // A null locale stays null; any other value goes to the CultureInfo constructor
            // outside the try, so an unknown culture name fails the whole login.
            var user = new Model.Entity.User.User(loginInfo.Id)
            {
                DisplayName = loginInfo.DisplayName,
                Email = loginInfo.Email,
                CreatedDate = loginInfo.CreatedDate,
                Locale = loginInfo.Locale == null ? null : new System.Globalization.CultureInfo(loginInfo.Locale)
            };

            // An avatar failure is only logged, so a bad URL or a failed download never blocks the
            // sign-in.
            try
            {
                // Absolute URI needed for WebClient to be functional
                if (!string.IsNullOrWhiteSpace(loginInfo.AvatarUrl))
                {
                    var avatarUri = loginInfo.AvatarUrl.ToHttpUri(true);
                    var resourceDescription = _entityResourceIdentifier.GetResourceDescription(user);
                    // Resolved lazily on each call. It checks whether the resource exists and
                    // blocks on the read stream, returning null when nothing has been downloaded
                    // yet.
                    user.ImageStream = () =>
                    {
                        return _resourceService.Exists(resourceDescription)
                            ? _resourceService.GetResourceStreamAsync(resourceDescription, AccessMode.Read).Result
                            : null;
                    };

                    // The write stream is opened only when the downloader asks for it. The task is
                    // awaited, so on success the file is in place before the user is published.
                    await _documentDownloaderService
                        .DownloadDocument(avatarUri, () => _resourceService.GetResourceStreamAsync(resourceDescription, AccessMode.Write).Result, useETagCache: true)
                        .Task;
                }
            }
            catch (Exception e)
            {
                // The full exception text is logged, stack trace included.
                _logger.Error(e.ToString());
            }

            // The user is synchronized before it replaces CurrentUser.
            user.SynchronizeThrough(_userSynchronizer);

            // This must be computed before CurrentUser is overwritten. Signing in again as the
            // same user id counts as ReAuthentication, while any other user or no previous user
            // counts as Authentication.
            AuthenticationFlowType flowType = _businessContextManager.CurrentUser?.Id == user.Id
                ? AuthenticationFlowType.ReAuthentication
                : AuthenticationFlowType.Authentication;

            // Both the business context and the application context get the same instance.
            _businessContextManager.CurrentUser = user;
            _applicationContextProvider.GetApplicationContext().LastLoggedInUser = user;

            // Emitted last so subscribers observe the already updated context.
            _authenticationSucessfulSubject.OnNext((flowType, authenticationMethod, user));
        }

        /// <summary>
        /// Matches only ApiException with a status from 400 through 499. For example, 401 gives
        /// true, 500 gives false, and a non-API error such as a socket failure gives false.
        /// </summary>
        private static bool IsAuthenticationFailedException(Exception e)
        {
            return e is ApiException exception
                && exception.StatusCode >= HttpStatusCode.BadRequest
                && exception.StatusCode < HttpStatusCode.InternalServerError;
        }

        /// <summary>
        /// Returned when single sign-on does not ask for web sign-in; the company type is filled in
        /// by GetUsersAuthenticationMethodAsync.
        /// </summary>
        private class RDriveAuthenticationMethod : IRDriveAuthenticationMethod
        {
            public AuthenticationType AuthenticationType => AuthenticationType.RDriveNativeAuthentication;
            public Business.Contract.Model.Company.CompanyAuthenticationType CompanyAuthenticationType { get; set; }
        }

        /// <summary>
        /// Returned for Web sign-on, carrying the URL generated for the user.
        /// </summary>
        private class WebAuthenticationMethod : IWebAuthenticationMethod
        {
            public AuthenticationType AuthenticationType => AuthenticationType.WebAuthentication;
            public string WebAuthenticationUrl { get; set; }
        }

        /// <summary>
        /// Wraps the stored attempt id into the shape the REST contract expects.
        /// </summary>
        private class AuthenticationAttempt : IAuthenticationAttempt
        {
            public AuthenticationAttempt(string id) => Id = id;

            public string Id { get; set; }
        }

        /// <summary>
        /// Payload for push approval, with the signature already Base64-encoded.
        /// </summary>
        private class PushAuthenticationApprovalRequest : IPushAuthenticationApprovalRequest
        {
            public string AuthenticationAttemptId { get; set; }

            public string DeviceRegistrationId { get; set; }

            public string Base64EncodedSignature { get; set; }
        }
    }
}
