using System;
using System.Threading.Tasks;

namespace ApplicationService.Support.Contract.Service
{
    /// <summary>
    /// Shows and hides the support chat and keeps its user registered.
    /// </summary>
    public interface IMessengerSupportService
    {
        IObservable<int> UnreadMessageCount { get; }

        bool IsDisplayed { get; }

        Task DismissAsync();

        Task DisplayAsync();

        Task RegisterUserAsync(ISupportUser supportUser);

        Task UnRegisterUserAsync();

        Task UpdateUserAsync(ISupportUser supportUser);
    }
}
