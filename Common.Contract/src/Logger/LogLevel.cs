namespace Common.Contract.Logger
{
    /// <summary>
    /// Log levels in ascending order of severity; a logger passes a message whose level is at least its own.
    /// </summary>
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
    }
}
