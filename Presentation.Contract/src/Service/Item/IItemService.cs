using Presentation.Contract.Context;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.Item
{
	/// <summary>
	/// This interface declares methods for item service.
	/// </summary>
    public interface IItemService
    {
        /// <summary>
        /// Adds an item asynchronously.
        /// </summary>
        /// <param name="options">Add item options</param>
        /// <returns><see cref="Task" /> containing newly created <see cref="IItemContext" /> or <see langword="null" /> if item was not added.</returns>
        Task<IItemContext> AddItemAsync(AddItemOptions options);

        /// <summary>
        /// Adds items asynchronously.
        /// </summary>
        /// <param name="options">Add item options</param>
        /// <returns><see cref="Task" /> containing an enumerable of newly created <see cref="IItemContext" /> or <see langword="null" /> if items were not added.</returns>
        Task<IEnumerable<IItemContext>> AddItemsAsync(AddItemOptions options);

        /// <summary>
        /// Observes whether an item can be added.
        /// </summary>
        /// <param name="options">Add item options</param>
        /// <returns><see cref="IObservable{Boolean}" /> that indicates whether an item can be added.</returns>
        IObservable<bool> ObserveCanAddItem(AddItemOptions options);
    }
}
