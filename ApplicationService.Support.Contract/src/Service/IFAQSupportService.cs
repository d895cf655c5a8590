using System.Threading.Tasks;

namespace ApplicationService.Support.Contract.Service
{
    /// <summary>
    /// Shows and hides the help articles screen.
    /// </summary>
    public interface IFAQSupportService
    {
        bool IsDisplayed { get; }

        Task DismissAsync();

        Task DisplayAsync();
    }
}
