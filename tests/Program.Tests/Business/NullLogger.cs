/*
 * Implements ILogger with every method doing nothing and a fixed name, so components under test
 * can be given a logger that writes nowhere.
 */
using Common.Contract.Logger;

namespace Program.Tests.Business
{
    internal class NullLogger : ILogger
    {
        public LogLevel LogLevel { get; set; }
        public string Name => nameof(NullLogger);
        public void Log(LogLevel logLevel, string log) { }
        public void Trace(string log) { }
        public void Debug(string log) { }
        public void Info(string log) { }
        public void Warn(string log) { }
        public void Error(string log) { }
        public void Fatal(string log) { }
        public void Dispose() { }
    }
}
