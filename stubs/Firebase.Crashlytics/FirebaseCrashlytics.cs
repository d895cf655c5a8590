// Stands in for Firebase.Crashlytics.FirebaseCrashlytics: what it is given is kept; nothing is sent. An exception that
// ends the process is recorded in a file in the app's files folder, and told at the next start
// (DidCrashOnPreviousExecution).
using System;
using System.Collections.Generic;
using System.IO;

namespace Firebase.Crashlytics
{
    public partial class FirebaseCrashlytics : Java.Lang.Object
    {
        private readonly bool _didCrashOnPreviousExecution;

        private FirebaseCrashlytics()
        {
            _didCrashOnPreviousExecution = File.Exists(CrashFile);
            if (_didCrashOnPreviousExecution)
            {
                File.Delete(CrashFile);
            }

            AppDomain.CurrentDomain.UnhandledException += (_, e) => File.WriteAllText(CrashFile, e.ExceptionObject.ToString());
        }

        public static FirebaseCrashlytics Instance { get; } = new FirebaseCrashlytics();

        private static string CrashFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "crashlytics-crash.txt");

        public bool CollectionEnabled { get; private set; }

        public string UserId { get; private set; }

        public IDictionary<string, string> CustomKeys { get; } = new Dictionary<string, string>();

        /// <summary>
        /// The last log line given (a report would carry the recent ones).
        /// </summary>
        public string LastLog { get; private set; }

        public IList<Java.Lang.Throwable> RecordedExceptions { get; } = new List<Java.Lang.Throwable>();

        public void SetCrashlyticsCollectionEnabled(bool enabled) => CollectionEnabled = enabled;

        public bool DidCrashOnPreviousExecution() => _didCrashOnPreviousExecution;

        public void SetUserId(string identifier) => UserId = identifier;

        public void SetCustomKey(string key, string value) => CustomKeys[key] = value;

        public void Log(string message) => LastLog = message;

        public void RecordException(Java.Lang.Throwable throwable) => RecordedExceptions.Add(throwable);
    }
}
