/*
 * Asynchronously resolves the location context for the current item.
 */
using System.Threading.Tasks;
using Presentation.Contract.Context;

namespace Presentation.ViewModel.LinkField
{
    public interface ILocationContextResolver
    {
        Task<ILocationContext> ResolveItemContextAsync();
    }
}
