using System.Threading.Tasks;

namespace Presentation.Contract.Service.Hyperlink
{
    /// <summary>
    /// This interface declares methods for hyperlink service
    /// </summary>
    public interface IHyperlinkService
    {
        /// <summary>
        /// Opens link asynchronously.
        /// </summary>
        /// <param name="link">Link to open</param>
        /// <returns><see cref="Task" /> representing opening a link as <see cref="bool"/>.</returns>
        Task<bool> OpenLinkAsync(string link);
    }
}
