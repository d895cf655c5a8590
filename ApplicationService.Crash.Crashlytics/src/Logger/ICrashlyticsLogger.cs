namespace ApplicationService.Crash.Crashlytics.Logger
{
    /// <summary>
    /// Writes log lines into the crash reports' log.
    /// </summary>
    public interface ICrashlyticsLogger
    {
        void Log(string message);
    }
}
