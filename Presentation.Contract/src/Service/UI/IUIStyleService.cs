using System.Threading.Tasks;

namespace Presentation.Contract.Service.UI
{
	/// <summary>
	/// This interface declares methods for the UI style service.
	/// </summary>
    public interface IUIStyleService
    {
        /// <summary>
        /// Lets the user pick a UI style and set it as a default.
        /// </summary>
        Task PickAndSetUIStyleAsync();
    }
}
