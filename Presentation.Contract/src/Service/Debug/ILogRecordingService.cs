using System.ComponentModel;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.Debug
{
    /// <summary>
    /// This interface declares methods for log recording.
    /// </summary>
    public interface ILogRecordingService : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the current recording session
        /// </summary>
        ILogRecordingSession? CurrentRecordingSession { get; }

        /// <summary>
        /// Starts a new logging session.
        /// </summary>
        /// <param name="configuration">recording configuration</param>
        /// <returns><see cref="ILogRecordingSession"/> that can be used to access recorded data and control session itself(example - stop it)</returns>
        Task<ILogRecordingSession> StartLogingSessionAsync(RecordingConfiguration configuration);
    }
}
