/*
 * Fetches app compatibility data, including minimum app versions, with optional cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Business.Contract.Service.Compatibility
{
    public interface IServerCompatibilityService
    {
        Task<IAppCompatibility> GetAppCompatibilityAsync(CancellationToken? cancellationToken = null);
    }
}
