using System.Threading.Tasks;

namespace Presentation.Contract.Service.SignOut
{
    /// <summary>
    /// Sign out service.
    /// </summary>
    public interface ISignOutService
    {
        /// <summary>
        /// Signs out asynchronously.
        /// </summary>
        Task SignOutAsync();
    }
}
