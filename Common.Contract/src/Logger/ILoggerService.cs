namespace Common.Contract.Logger
{
    /// <summary>
    /// Hands out named loggers.
    /// </summary>
    public interface ILoggerService
    {
        ILogger GetLogger<T>(T instance) where T : class;

        ILogger GetLogger(string name);
    }
}
