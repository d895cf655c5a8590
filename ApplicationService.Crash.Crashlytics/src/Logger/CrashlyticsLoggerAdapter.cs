using Common.Logger;

namespace ApplicationService.Crash.Crashlytics.Logger
{
    /// <summary>
    /// A logger whose entries at or above its level go to the crash reports' log, each with its
    /// logger name and level.
    /// </summary>
    public class CrashlyticsLoggerAdapter : AbstractLogger
    {
        private readonly ICrashlyticsLogger _crashlyticsLogger;

        public CrashlyticsLoggerAdapter(string name, ICrashlyticsLogger crashlyticsLogger) : base(name)
        {
            _crashlyticsLogger = crashlyticsLogger;
        }

        public override void Dispose()
        {
            IsDisposed = true;
        }

        protected override void DoLog(Common.Contract.Logger.LogLevel logLevel, string log)
        {
            _crashlyticsLogger.Log(Name + "\t" + logLevel + ": " + log);
        }
    }
}
