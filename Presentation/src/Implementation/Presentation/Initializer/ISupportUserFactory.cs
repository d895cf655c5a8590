/*
 * Asynchronously builds the support-service user, ISupportUser, from the app's business-model
 * IUser.
 */
namespace Presentation.Implementation.Presentation.Initializer
{
    using System.Threading.Tasks;

    using global::ApplicationService.Support.Contract;

    using global::Business.Contract.Model.User;

    public interface ISupportUserFactory
    {
        Task<ISupportUser> CreateSupportUserAsync(IUser user);
    }
}
