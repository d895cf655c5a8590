using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Presentation.ViewModel.PlanViewer.SummaryList
{
    /// <summary>
    /// Provide hooks into various behavior of the item summary list view model.
    /// </summary>
    public interface IItemSummaryListViewModelDelegate<TSummary>
        where TSummary : ActivableBaseViewModel
    {
        /// <summary>
        /// These observables enable or disable the add and display settings commands.
        /// </summary>
        IObservable<bool> CanAddItem { get; }

        IObservable<bool> CanShowDisplaySettingsItem { get; }

        /// <summary>
        /// Signals the delegate that user has trigger the add item command.
        /// </summary>
        Task AddItemAsync();

        /// <summary>
        /// Observe the summary item list.
        /// </summary>
        IObservable<IEnumerable<TSummary>> ObserveSummaries();

        /// <summary>
        /// Signal the delegate that user has selected an item.
        /// </summary>
        void OnSummarySelected(TSummary summary);

        /// <summary>
        /// Signal the delegate that user has trigger the show display settings command.
        /// </summary>
        Task ShowDisplaySettingsAsync();
    }
}
