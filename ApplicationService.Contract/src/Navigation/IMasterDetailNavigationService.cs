/*
 * Navigation contract extended with reading, and asynchronously setting, whether the master pane
 * is presented.
 */
using System.Threading.Tasks;

namespace ApplicationService.Contract.Navigation
{
    public interface IMasterDetailNavigationService : INavigationService
    {
        bool IsMasterPresented { get; }
        Task SetIsMasterPresentedAsync(bool isPresented);
    }
}
