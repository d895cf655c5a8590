using System.Threading.Tasks;

namespace Presentation.Contract.Service.Application
{
    /// <summary>
    /// This interface declares methods for updating the app.
    /// </summary>
    public interface IApplicationUpdaterService
    {
        /// <summary>
        /// Checks for the app update asynchronously.
        /// </summary>
        Task CheckForUpdateAsync();
    }
}
