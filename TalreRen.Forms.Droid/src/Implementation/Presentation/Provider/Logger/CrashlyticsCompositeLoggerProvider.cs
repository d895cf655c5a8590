/*
 * Hands out loggers that forward to Crashlytics for the composite logging setup.
 */
using System;
using Common.Contract.Logger;
using ApplicationService.Crash.Crashlytics.Logger;
using Presentation.Contract.Provider;
using Common.Extension;

namespace TalreRen.Forms.Droid.Implementation.Presentation.Provider.Logger
{
    /// <summary>
    /// Crashlytics composite logger provider.
    /// </summary>
    public class CrashlyticsCompositeLoggerProvider : ICompositeLoggerProvider
    {
        /// <summary>
        /// The factory is invoked on every GetLogger call, not once at construction.
        /// </summary>
        private readonly Func<ICrashlyticsLogger> _crashlyticsLoggerProvider;

        public CrashlyticsCompositeLoggerProvider(Func<ICrashlyticsLogger> crashlyticsLoggerProvider)
        {
            crashlyticsLoggerProvider.AssertNotNull(nameof(crashlyticsLoggerProvider));
            _crashlyticsLoggerProvider = crashlyticsLoggerProvider;
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        public ILogger GetLogger()
        {
            // Each call builds a fresh adapter named "crashlytics" around a newly obtained
            // Crashlytics logger and sets its level to Debug.
            return new CrashlyticsLoggerAdapter("crashlytics", _crashlyticsLoggerProvider()) { LogLevel = LogLevel.Debug };
        }
    }
}
