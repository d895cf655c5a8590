/*
 * Test sink that stores each message with its level in a list that tests read directly. It starts
 * at Trace so that it filters nothing until a test sets another level.
 */
using System.Collections.Generic;
using Common.Contract.Logger;
using Common.Logger;

namespace Program.Tests.Common
{
    /// <summary>
    /// Keeps every message it is given, at every level.
    /// </summary>
    internal class RecordingLogger : AbstractLogger
    {
        public RecordingLogger() : base("test")
        {
            LogLevel = LogLevel.Trace;
        }

        public List<(LogLevel Level, string Message)> Entries { get; } = new List<(LogLevel Level, string Message)>();

        protected override void DoLog(LogLevel logLevel, string log)
        {
            // The async logger calls DoLog from its own thread, so concurrent additions are
            // serialised on the list.
            lock (Entries)
            {
                Entries.Add((logLevel, log));
            }
        }

        /// <summary>
        /// Holds nothing that needs releasing.
        /// </summary>
        public override void Dispose()
        {
        }
    }
}
