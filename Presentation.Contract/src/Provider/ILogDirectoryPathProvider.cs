namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface declares a method for accessing log directory path.
    /// </summary>
    public interface ILogDirectoryPathProvider
    {
        /// <summary>
        /// Gets the log directory path.
        /// </summary>
        /// <returns>Log directory path</returns>
        string GetLogDirectoryPath();
    }
}
