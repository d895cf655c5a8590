using Common.Contract.Logger;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Presentation.Contract.Service.Debug
{
    /// <summary>
    /// This interface declares debug recording session which can be used to get access to recorded debug info.
    /// </summary>
    public interface ILogRecordingSession : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Gets whether the session is active.
        /// </summary>
        bool IsRecording { get; }

        /// <summary>
        /// Gets the log level.
        /// </summary>
        LogLevel LogLevel { get; }

        /// <summary>
        /// Gets the logs.
        /// </summary>
        ReadOnlyObservableCollection<LogRecord> Logs { get; }
    }
}
