// Stands in for Firebase.Crashlytics.FirebaseCrashlytics: what it is given is kept; nothing is sent.
using System.Collections.Generic;

namespace Firebase.Crashlytics
{
    public partial class FirebaseCrashlytics : Java.Lang.Object
    {
        public static FirebaseCrashlytics Instance { get; } = new FirebaseCrashlytics();

        public bool CollectionEnabled { get; private set; }

        public string UserId { get; private set; }

        public IDictionary<string, string> CustomKeys { get; } = new Dictionary<string, string>();

        /// <summary>
        /// The last log line given (a report would carry the recent ones).
        /// </summary>
        public string LastLog { get; private set; }

        public IList<Java.Lang.Throwable> RecordedExceptions { get; } = new List<Java.Lang.Throwable>();

        public void SetCrashlyticsCollectionEnabled(bool enabled) => CollectionEnabled = enabled;

        public bool DidCrashOnPreviousExecution() => false;

        public void SetUserId(string identifier) => UserId = identifier;

        public void SetCustomKey(string key, string value) => CustomKeys[key] = value;

        public void Log(string message) => LastLog = message;

        public void RecordException(Java.Lang.Throwable throwable) => RecordedExceptions.Add(throwable);
    }
}
