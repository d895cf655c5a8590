/*
 * Keeps recent log entries in memory in an observable collection that is exposed read-only for
 * binding. Entries are dropped until Start sets a capacity and turns capture on. Stop turns
 * capture off, and ClearBuffer empties the collection. Each entry records its level, its local
 * time and its text. Once the capacity is reached, the oldest entry is removed before each new one
 * is added. Changes to the collection happen under a single lock.
 */
using System;
using System.Collections.ObjectModel;
using Common.Contract.Logger;
using Common.Logger;

namespace Presentation.Implementation.Common
{
    public class BufferLogger : AbstractLogger
    {
        private readonly object _lock;
        private readonly ObservableCollection<LogRecord> _logs;
        private readonly ReadOnlyObservableCollection<LogRecord> _readonlyLogs;

        private uint _bufferSize;
        private bool _isStarted;

        public BufferLogger(string name) : base(name)
        {
            _lock = new object();
            _logs = new ObservableCollection<LogRecord>();
            // The read-only wrapper shows every later change made to _logs, so Logs never has to
            // be rebuilt.
            _readonlyLogs = new ReadOnlyObservableCollection<LogRecord>(_logs);
        }

        public ReadOnlyObservableCollection<LogRecord> Logs => _readonlyLogs;

        public bool IsStarted => _isStarted;

        public void Start(uint bufferSize)
        {
            _bufferSize = bufferSize;
            lock (_lock)
            {
                _isStarted = true;
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                _isStarted = false;
            }
        }

        public void ClearBuffer()
        {
            lock (_lock)
            {
                _logs.Clear();
            }
        }

        protected override void DoLog(LogLevel logLevel, string log)
        {
            if (!_isStarted)
            {
                return;
            }

            lock (_lock)
            {
                // With capacity 3 and three entries, the first is removed before the add, so the
                // count stays at 3. A capacity of 0 keeps one entry, because a single entry
                // already meets the condition.
                if (_logs.Count > 0 && _logs.Count >= _bufferSize)
                {
                    _logs.RemoveAt(0);
                }

                _logs.Add(
                    new LogRecord
                    {
                        Level = logLevel,
                        Timestamp = DateTime.Now,
                        Log = log
                    }
                );
            }
        }

        public override void Dispose()
        {
            IsDisposed = true;
            _logs.Clear();
        }

        /// <summary>
        /// One buffered entry, with the level and text passed to DoLog and the local time it was
        /// logged.
        /// </summary>
        public struct LogRecord
        {
            public LogLevel Level { get; set; }
            public DateTime Timestamp { get; set; }
            public string Log { get; set; }
        }
    }
}
