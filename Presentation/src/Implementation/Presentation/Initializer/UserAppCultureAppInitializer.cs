/*
 * Keeps the app's UI culture in step with the logged-in user's locale and falls back to the device
 * culture. Init combines the latest user with the latest user locale. On each emission it tries
 * the user locale without fallback. If there is no user, no locale, or TrySetCulture returns
 * false, it uses the device culture and allows fallback to a default. Each user or locale change
 * therefore re-runs the whole choice.
 */
using System;
using System.Reactive.Linq;
using System.Globalization;
using Common.Contract.Logger;
using ApplicationService.Contract.Device;
using Common.Extension;
using Presentation.Contract.Initializer;
using Presentation.Contract.Manager;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class UserAppCultureAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly IDeviceInfoService _deviceInfoService;
        private readonly IUserManager _userManager;
        private readonly ICultureManager _cultureManager;

        public UserAppCultureAppInitializer(
            ILogger logger,
            IDeviceInfoService deviceInfoService,
            IUserManager userManager,
            ICultureManager cultureManager)
        {
            logger.AssertNotNull(nameof(logger));
            deviceInfoService.AssertNotNull(nameof(deviceInfoService));
            userManager.AssertNotNull(nameof(userManager));
            cultureManager.AssertNotNull(nameof(cultureManager));

            _logger = logger;
            _deviceInfoService = deviceInfoService;
            _userManager = userManager;
            _cultureManager = cultureManager;
        }

        public IDisposable Init()
        {
            // Because the locale stream starts with null, the first combined value after a user
            // appears can still use the device culture. A following value carrying the real locale
            // then switches to the user culture.
            return _userManager
                .WhenAnyValue(m => m.LoggedInUser)
                .CombineLatest(
                    // Always add an initial null value because sometimes,
                    // for some reason, the CombineLatest is not triggered.
                    // E.g. User.Locale is null sometimes.
                    _userManager.WhenAnyValue(m => m.LoggedInUser.Locale).StartWith(default(CultureInfo)),
                    (user, locale) => new { User = user, Locale = locale })
                .Subscribe(x => {
                    // The device culture is read again on each emission.
                    var osCulture = _deviceInfoService.CurrentCultureInfo;
                    var userCulture = x?.Locale;
                    if (x.User != null && userCulture != null)
                    {
                        _logger.Info($"Trying to set UI culture based on user locale -> {userCulture}");
                        // If TrySetCulture returns true the method stops here; otherwise it falls
                        // through to the device culture.
                        var success = _cultureManager.TrySetCulture(userCulture, fallbackToDefault: false);
                        if (success)
                        {
                            return;
                        }
                    }

                    _logger.Info($"Set UI culture based on device settings (or fallback to default)-> {osCulture}");
                    // This call allows fallback to a default culture, so it is the last step in
                    // the choice.
                    _cultureManager.TrySetCulture(osCulture, fallbackToDefault: true);
                });
        }
    }
}
