/*
 * Asynchronously turns a reference string into the matching location context.
 */
using System.Threading.Tasks;
using Presentation.Contract.Context;

namespace Presentation.ViewModel.PlanViewer
{
    public interface IPlanViewerLocationResolver
    {
        Task<ILocationContext> ResolveLocationAsync(string reference);
    }
}
