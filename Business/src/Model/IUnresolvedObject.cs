/*
 * Holds an object that can be read directly through a property and can also be resolved
 * asynchronously.
 */
using System.Threading.Tasks;

namespace Business.Model
{
    public interface IUnresolvedObject<B>
    {
        B Object { get; }
        Task<B> ResolveAsync();
    }
}
