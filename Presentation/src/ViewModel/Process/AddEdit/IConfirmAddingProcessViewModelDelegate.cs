using System;
using System.Threading.Tasks;

namespace Presentation.ViewModel.Process.AddEdit
{
    /// <summary>
    /// Encapsulate all interaction of the confirm adding process view model with the outside system
    /// </summary>
    public interface IConfirmAddingProcessViewModelDelegate
    {
        /// <summary>
        /// Emits the title again when it changes.
        /// </summary>
        IObservable<string> ObserveTitle();

        Task CancelAsync();

        /// <summary>
        /// The external reference is optional and defaults to null.
        /// </summary>
        Task SaveAsync(string externalReference = null);
    }
}
