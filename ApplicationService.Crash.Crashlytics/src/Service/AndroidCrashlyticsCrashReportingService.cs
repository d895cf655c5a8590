/*
 * Adapts the Firebase Crashlytics singleton to the crash-reporting contract and to a plain line
 * logger. InitAsync turns collection on or off and keeps the flag in IsEnabled, the only state
 * held here. TrackError copies an error's extras into custom keys and its tags into log lines
 * before it records the exception, so they arrive with that report. Every call reaches the SDK
 * through FirebaseCrashlytics.Instance.
 */
using System.Threading.Tasks;
using ApplicationService.Crash.Contract;
using ApplicationService.Crash.Contract.Service;
using ApplicationService.Crash.Crashlytics.Logger;
using Firebase.Crashlytics;

namespace ApplicationService.Crash.Crashlytics.Service
{
    /// <summary>
    /// Wraps Firebase Crashlytics behind ICrashReportingService, and takes the log lines that go
    /// into its reports.
    /// </summary>
    public class AndroidCrashlyticsCrashReportingService : ICrashReportingService, ICrashlyticsLogger
    {
        /// <summary>
        /// Read on every use rather than stored, so each call asks the SDK for its shared instance.
        /// </summary>
        private FirebaseCrashlytics Crashlytics => FirebaseCrashlytics.Instance;

        public bool IsEnabled { get; private set; }

        public void GenerateTestCrash()
        {
            // Nothing here catches this exception, so calling the method ends the app with a
            // crash.
            throw new Java.Lang.RuntimeException("Test crash");
        }

        public Task<bool> HasCrashedInLastSessionAsync() => Task.FromResult(Crashlytics.DidCrashOnPreviousExecution());

        /// <summary>
        /// Crashlytics attaches its own log to a report, so the handling, attachment and log
        /// delegates are not used.
        /// </summary>
        public Task InitAsync(bool isEnabled = true, HandlingDelegate handlingDelegate = null,
            MetaDataAttachmentDelegate attachmentDelegate = null,
            LastLogProviderDelegate lastLogProviderDelegate = null,
            CurrentLogProviderDelegate currentLogProviderDelegate = null)
        {
            IsEnabled = isEnabled;
            Crashlytics.SetCrashlyticsCollectionEnabled(isEnabled);

            return Task.CompletedTask;
        }

        public void SetUserId(string userId)
        {
            // A null id is sent as an empty string.
            Crashlytics.SetUserId(userId ?? string.Empty);
        }

        public void TrackError(IErrorInfo errorInfo)
        {
            // A null Extra or Tags counts as empty, so an error with neither is still recorded.
            // Keys and tag lines are set before RecordException, so the report carries them.
            foreach (var extra in errorInfo.Extra ?? new System.Collections.Generic.Dictionary<string, string>())
            {
                Crashlytics.SetCustomKey(extra.Key, extra.Value);
            }

            foreach (var tag in errorInfo.Tags ?? System.Array.Empty<IErrorTag>())
            {
                Crashlytics.Log("Tag: " + tag.String);
            }

            Crashlytics.RecordException(Java.Lang.Throwable.FromException(errorInfo.Exception));
        }

        public void Log(string message)
        {
            Crashlytics.Log(message);
        }
    }
}
