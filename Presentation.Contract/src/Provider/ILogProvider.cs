using System.IO;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface declares methods for log access.
    /// </summary>
    public interface ILogProvider
    {
        /// <summary>
        /// Gets a <see cref="StreamReader" /> responsible for reading last log or <see langword="null" /> if no log is available.
        /// </summary>
        /// <returns><see cref="StreamReader" /> object that noone else must dispose.</returns>
        public StreamReader? GetLastLog();

        /// <summary>
        /// Gets a <see cref="StreamReader" /> responsible for reading current log or <see langword="null" /> if no log is available.
        /// </summary>
        /// <returns><see cref="StreamReader" /> object that noone else must dispose.</returns>
        public StreamReader? GetCurrentLog();
    }
}
