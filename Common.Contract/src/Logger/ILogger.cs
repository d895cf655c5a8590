using System;

namespace Common.Contract.Logger
{
    /// <summary>
    /// A named logger which writes the messages at or above its <see cref="LogLevel"/>.
    /// </summary>
    public interface ILogger : IDisposable
    {
        LogLevel LogLevel { get; set; }

        string Name { get; }

        void Log(LogLevel logLevel, string log);

        void Trace(string log);

        void Debug(string log);

        void Info(string log);

        void Warn(string log);

        void Error(string log);

        void Fatal(string log);
    }
}
