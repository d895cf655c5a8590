/*
 * Signs the current user out and returns the app to the company URL login screen. It clears the
 * last-logged-in marker, asks for the device to be unregistered, and resets the current project,
 * logged-in user and refresh token. All collaborators are injected and checked for null in the
 * constructor, and the service keeps no state of its own.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Service.Authentication;
using Business.Contract.Service.User;
using Common.Contract.Logger;
using Common.Extension;
using Common.Http.Contract.Auth;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.Manager;
using Presentation.Contract.Service.SignOut;
using Presentation.ViewModel.Authentication;

namespace Presentation.Implementation.Presentation.Service.SignOut
{
  public class SignOutService : ISignOutService
  {
    private readonly ILogger _logger;
    private readonly IUserManager _userManager;
    private readonly IUserService _userService;
    private readonly IProjectManager _projectManager;
    private readonly IRefreshTokenManager _refreshTokenManager;
    private readonly IDeviceRegistrationService _deviceRegistrationService;
    private readonly INavigationService _navigationService;
    /// <summary>
    /// Passed to the navigation service as a factory instead of a built view model.
    /// </summary>
    private readonly Func<AuthenticationCompanyUrlViewModel> _loginViewModelFactory;

    public SignOutService(ILogger logger, IUserManager userManager, IUserService userService, IProjectManager projectManager, IRefreshTokenManager refreshTokenManager, IDeviceRegistrationService deviceRegistrationService, INavigationService navigationService, Func<AuthenticationCompanyUrlViewModel> loginViewModelFactory)
    {
      logger.AssertNotNull(nameof(logger));
      userManager.AssertNotNull(nameof(userManager));
      userService.AssertNotNull(nameof(userService));
      projectManager.AssertNotNull(nameof(projectManager));
      refreshTokenManager.AssertNotNull(nameof(refreshTokenManager));
      deviceRegistrationService.AssertNotNull(nameof(deviceRegistrationService));
      navigationService.AssertNotNull(nameof(navigationService));
      loginViewModelFactory.AssertNotNull(nameof(loginViewModelFactory));
      _navigationService = navigationService;
      _loginViewModelFactory = loginViewModelFactory;
      _logger = logger;
      _userManager = userManager;
      _userService = userService;
      _projectManager = projectManager;
      _refreshTokenManager = refreshTokenManager;
      _deviceRegistrationService = deviceRegistrationService;
    }

    /// <summary>
    /// The last-logged-in marker is cleared by passing null, and that call is awaited first. The
    /// project, user and refresh token are then set to null. Navigation to the login screen comes
    /// last, so that screen opens with no user, project or refresh token set. The second argument
    /// true is handed to NavigateToAsync as given.
    /// </summary>
    public async Task SignOutAsync()
    {
      _logger.Debug("Signing out!");
      await _userService.MarkUserAsLastLoggedInUserAsync(null);
      _deviceRegistrationService.UnregisterDeviceAsync();
      _projectManager.CurrentProject = null;
      _userManager.LoggedInUser = null;
      _refreshTokenManager.RefreshToken = null;
      await _navigationService.NavigateToAsync(_loginViewModelFactory, true);
    }
  }
}
