using System;

namespace Business.Contract.Service.ItemPercentageComplete
{
    /// <summary>
    ///Service enable percentage complete calculations for items.
    /// </summary>
    public interface IItemPercentageCompleteService<TEntity>
    {
        /// <summary>
        ///     Observe percentage complete of a specific item.
        /// </summary>
        /// <returns>
        ///     An observable emitting a value between 0 and 100 each time the percentage completion of the item is updated.
        ///     If one or more entries that are needed to compute the percentage completion are missing, this returns
        ///     <c>null</c> instead.
        /// </returns>
        IObservable<double?> ObservePercentageComplete(
            TEntity entity);
    }
}
