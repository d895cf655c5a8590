// Stands in for App Center's Crashes: errors tracked are kept (TrackedErrors) and written to the log with their
// properties and attachments; nothing is sent. Started, it records an exception that ends the process in a file
// in the app's files folder, and tells it at the next start (HasCrashedInLastSessionAsync).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Crashes
{
    public static partial class Crashes
    {
        private static bool _enabled = true;
        private static bool _hasCrashedInLastSession;
        private static bool _recordingCrashes;

        public static Func<ErrorReport, bool> ShouldProcessErrorReport { get; set; }

        public static Func<ErrorReport, IEnumerable<ErrorAttachmentLog>> GetErrorAttachments { get; set; }

        /// <summary>
        /// The errors tracked while enabled, in order.
        /// </summary>
        public static IList<TrackedError> TrackedErrors { get; } = new List<TrackedError>();

        public static Task<bool> IsEnabledAsync() => Task.FromResult(_enabled);

        public static Task SetEnabledAsync(bool enabled)
        {
            _enabled = enabled;
            return Task.CompletedTask;
        }

        public static Task<bool> HasCrashedInLastSessionAsync() => Task.FromResult(_hasCrashedInLastSession);

        private static string CrashFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "appcenter-crash.txt");

        /// <summary>
        /// AppCenter.Start's part: the crash the last session recorded is read (and cleared), and an exception that
        /// ends this process is recorded for the next.
        /// </summary>
        internal static void Start()
        {
            _hasCrashedInLastSession = File.Exists(CrashFile);
            if (_hasCrashedInLastSession)
            {
                File.Delete(CrashFile);
            }

            if (!_recordingCrashes)
            {
                _recordingCrashes = true;
                AppDomain.CurrentDomain.UnhandledException += (_, e) => File.WriteAllText(CrashFile, e.ExceptionObject.ToString());
            }
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
            if (!_enabled)
            {
                return;
            }
            var error = new TrackedError(exception, properties ?? new Dictionary<string, string>(), attachments ?? new ErrorAttachmentLog[0]);
            lock (TrackedErrors)
            {
                TrackedErrors.Add(error);
            }
            AppCenter.Log($"error tracked: {exception?.GetType().Name}: {exception?.Message}"
                + string.Concat(error.Properties.Select(p => $"\n  {p.Key} = {p.Value}"))
                + string.Concat(error.Attachments.Select(a => $"\n  [{a.FileName}] {a.Text}")));
        }
    }

    /// <summary>
    /// An error tracked, as it would have been sent.
    /// </summary>
    public partial class TrackedError
    {
        public TrackedError(Exception exception, IDictionary<string, string> properties, IReadOnlyList<ErrorAttachmentLog> attachments)
        {
            Exception = exception;
            Properties = properties;
            Attachments = attachments;
        }

        public Exception Exception { get; }

        public IDictionary<string, string> Properties { get; }

        public IReadOnlyList<ErrorAttachmentLog> Attachments { get; }
    }

    public partial class ErrorReport
    {
        public string Id { get; set; }

        public string StackTrace { get; set; }
    }

    public partial class ErrorAttachmentLog
    {
        public string Text { get; private set; }

        public string FileName { get; private set; }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName) =>
            new ErrorAttachmentLog { Text = text, FileName = fileName };
    }
}
