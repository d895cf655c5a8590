/*
 * Supplies a single logger instance.
 */
using Common.Contract.Logger;

namespace Presentation.Contract.Provider
{
    public interface ICompositeLoggerProvider
    {
        ILogger GetLogger();
    }
}
