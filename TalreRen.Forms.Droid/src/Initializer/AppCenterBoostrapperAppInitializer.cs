/*
 * Starts App Center crash reporting during app bootstrap, but only when the crash-reporting
 * feature flag is on and the build config provides a key. The logger, flag provider and build
 * config provider are injected and null-checked in the constructor. They are read only inside
 * Init. The initializer reports int.MaxValue as its priority.
 */
using Common.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Presentation.Contract.Provider;
using TalreRen.Forms.Droid.Config;

namespace TalreRen.Forms.Droid.Initializer
{
    public class AppCenterBoostrapperAppInitializer :
        IBoostrapperAppInitializer
    {
        readonly ILogger _logger;
        readonly IFeatureFlagProvider _featureFlagProvider;
        readonly IAndroidBuildConfigProvider _buildConfigProvider;

        public AppCenterBoostrapperAppInitializer(
            ILogger logger,
            IFeatureFlagProvider featureFlagProvider,
            IAndroidBuildConfigProvider buildConfigProvider)
        {
            logger.AssertNotNull(nameof(logger));
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            buildConfigProvider.AssertNotNull(nameof(buildConfigProvider));

            _logger = logger;
            _featureFlagProvider = featureFlagProvider;
            _buildConfigProvider = buildConfigProvider;
        }

        //-----------------------------------------------
        // IBoostrapperAppInitializer implementation
        //-----------------------------------------------

        public int Priority => int.MaxValue;

        /// <summary>
        /// Does nothing when the flag is off. Configure runs before Start, and each step is logged
        /// after it returns.
        /// </summary>
        public void Init()
        {
            if (_featureFlagProvider.CrashReportingEnabled)
            {
                var appCenterApiKey = _buildConfigProvider.AppCenterApiKey;
                // Only a null key skips the setup; the key is not validated any further here.
                if (appCenterApiKey is not null)
                {
                    AppCenter.Configure(appCenterApiKey);
                    _logger.Info("AppCenter configured!");

                    AppCenter.Start(typeof(Crashes));
                    _logger.Info("AppCenter started!");

                }
            }
        }
    }
}
