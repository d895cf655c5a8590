using System.Threading.Tasks;

namespace Presentation.Contract.Service.Project
{
    /// <summary>
    /// This interface declares methods for project archiver service delegate.
    /// </summary>
    public interface IProjectArchiverServiceDelegate
    {
        /// <summary>
        /// Gets the archiving path.
        /// </summary>
        /// <returns><see cref="Task"/> that indicates the archiving path.</returns>
        Task<string> GetArchivingPathAsync();

        /// <summary>
        /// Shows the archiving directory and optionally relative file path.
        /// </summary>
        /// <param name="relativeFilePath">Relative file path of the file to be selected. Optional.</param>
        Task ShowArchivingDirectoryAsync(string relativeFilePath = null);
    }
}
