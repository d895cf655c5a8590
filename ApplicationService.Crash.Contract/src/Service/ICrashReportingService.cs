/*
 * Declares the crash-reporting contract. InitAsync turns reporting on or off and takes optional
 * handling, attachment and log delegates. After that, callers set a user id, send handled errors,
 * ask whether the last session crashed, or force a test crash.
 */
using System.Threading.Tasks;

namespace ApplicationService.Crash.Contract.Service
{
    /// <summary>
    /// Reports crashes and handled errors to a crash reporting backend.
    /// </summary>
    public interface ICrashReportingService
    {
        bool IsEnabled { get; }

        void GenerateTestCrash();

        Task<bool> HasCrashedInLastSessionAsync();

        Task InitAsync(
            bool isEnabled = true,
            HandlingDelegate handlingDelegate = null,
            MetaDataAttachmentDelegate attachmentDelegate = null,
            LastLogProviderDelegate lastLogProviderDelegate = null,
            CurrentLogProviderDelegate currentLogProviderDelegate = null);

        void SetUserId(string userId);

        void TrackError(IErrorInfo errorInfo);
    }
}
