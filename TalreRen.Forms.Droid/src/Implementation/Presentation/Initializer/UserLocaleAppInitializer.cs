/*
 * Copies the culture manager's CurrentCulture into CultureInfoHelper's shared preferences, first
 * on subscribe and again on each change. Disposing the returned IDisposable stops the copying.
 */
using System;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Initializer;
using Presentation.Contract.Manager;
using ReactiveUI;
using TalreRen.Forms.Droid.Helper;

namespace TalreRen.Forms.Droid.Implementation.Presentation.Initializer
{
    public class UserLocaleAppInitializer : IAppInitializer
    {
        private readonly ICultureManager _cultureManager;
        private readonly ILogger _logger;

        public UserLocaleAppInitializer(ILogger logger, ICultureManager cultureManager)
        {
            logger.AssertNotNull(nameof(logger));
            cultureManager.AssertNotNull(nameof(cultureManager));

            _logger = logger;
            _cultureManager = cultureManager;
        }

        public IDisposable Init()
        {
            return _cultureManager
                .WhenAnyValue(m => m.CurrentCulture)
                .Subscribe((culture) =>
                {
                    _logger.Debug("Setting AppGroupUtils.Instance.UserCultureInfo...");
                    // The setter commits the culture name to shared preferences, where later reads
                    // of UserCultureInfo find it; a null culture would throw inside this
                    // subscriber when the setter reads its Name.
                    CultureInfoHelper.Instance.UserCultureInfo = culture;
                });
        }
    }
}
