using System.ComponentModel;
using ReactiveUI;

namespace Presentation.ViewModel.Location.Summary
{
    /// <summary>
    /// Encapsulate location information for display purpose
    /// </summary>
    public interface ILocationSummaryViewModel : INotifyPropertyChanged, IActivatableViewModel
    {
        /// <summary>
        /// Title of the location
        /// </summary>
        string Title { get;  }
    }
}
