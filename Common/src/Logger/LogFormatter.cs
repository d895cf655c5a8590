/*
 * Delegate producing the final log text from the logger, level and raw message.
 */
using Common.Contract.Logger;

namespace Common.Logger {
    public delegate string LogFormatter(ILogger logger, LogLevel logLevel, string log);
}
