/*
 * Records log output through a shared BufferLogger, with one current recording session at a time.
 * Starting a session disposes a live previous one, then stops the buffer logger and clears its
 * buffer. It then builds a session that mirrors the buffer's logs as LogRecord copies in a
 * read-only bound collection, and starts the buffer with the configured size. The current session
 * is a reactive property, so observers see each new session. Disposing a session stops the buffer
 * logger and releases its log binding.
 */
using System;
using System.Reactive.Disposables;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Common.Extension;
using Common.Contract.Logger;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.Service.Debug;
using Presentation.Implementation.Common;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.Implementation.Presentation.Service.Debug
{
    public partial class LogRecordingService : ReactiveObject, ILogRecordingService
    {
        private readonly ILogger _logger;
        private readonly BufferLogger _bufferLogger;

        [Reactive] public ILogRecordingSession CurrentRecordingSession { get; private set; }

        public LogRecordingService(ILogger logger, BufferLogger bufferLogger)
        {
            logger.AssertNotNull(nameof(logger));
            bufferLogger.AssertNotNull(nameof(bufferLogger));

            _logger = logger;
            _bufferLogger = bufferLogger;
        }

        public BufferLogger Logger => _bufferLogger;

        public Task<ILogRecordingSession> StartLogingSessionAsync(RecordingConfiguration configuration)
        {
            // Only a LogRecordingSession that is not yet disposed is disposed here; a null or
            // differently typed session is skipped by the pattern.
            if (CurrentRecordingSession is LogRecordingSession {IsDisposed: false} currentLogRecordingSession)
            {
                currentLogRecordingSession.Dispose();
            }

            // Clearing before the new session binds means its collection starts empty instead of
            // holding entries from the previous recording.
            _bufferLogger.Stop();
            _bufferLogger.ClearBuffer();

            var logRecordingSession = new LogRecordingSession(_bufferLogger, configuration);
            logRecordingSession.Start();

            CurrentRecordingSession = logRecordingSession;

            return Task.FromResult<ILogRecordingSession>(logRecordingSession);
        }

        private partial class LogRecordingSession : ReactiveObject, ILogRecordingSession
        {
            private bool _isDisposed;
            private readonly BufferLogger _bufferLogger;
            private readonly RecordingConfiguration _configuration;
            /// <summary>
            /// Owns the log binding subscription, which is released in Dispose.
            /// </summary>
            private CompositeDisposable _disposables;

            private readonly ReadOnlyObservableCollection<LogRecord> _logs;

            [Reactive] public bool IsRecording { get; private set; }

            public LogRecordingSession(BufferLogger bufferLogger, RecordingConfiguration configuration)
            {
                _disposables = new CompositeDisposable();
                _bufferLogger = bufferLogger;
                _configuration = configuration;
                // LogLevel starts from the configuration and can be reassigned later through its
                // public setter.
                LogLevel = configuration.LogLevel;

                // Each buffered entry is copied into a new LogRecord. A change set with more than
                // 25 items resets the bound collection instead of applying each item.
                _bufferLogger.Logs.ToObservableChangeSet().Transform(r => new LogRecord() {Level = r.Level, Timestamp = r.Timestamp, Log = r.Log}).Bind(out _logs, resetThreshold: 25)
                    .Subscribe().DisposeWith(_disposables);
            }

            public bool IsDisposed => _isDisposed;

            public LogLevel LogLevel { get; set; }

            public ReadOnlyObservableCollection<LogRecord> Logs => _logs;

            /// <summary>
            /// Starts the shared buffer logger with the configured buffer size.
            /// </summary>
            public void Start()
            {
                _bufferLogger.Start(_configuration.BufferSize);

                IsRecording = true;
            }

            public void Stop()
            {
                _bufferLogger.Stop();

                IsRecording = false;
            }

            public void Dispose()
            {
                // Repeated calls return here, so Stop and the binding disposal run once.
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;

                Stop();

                _disposables.Dispose();
            }
        }
    }
}
