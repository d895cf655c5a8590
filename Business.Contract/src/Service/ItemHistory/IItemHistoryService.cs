using Business.Contract.Model;
using System;
using System.Collections.Generic;

namespace Business.Contract.Service.ItemHistory
{
    /// <summary>
    ///     Provides access to log of item histories (state snapshots).
    /// </summary>
    public interface IItemHistoryService<TItem, TStatusHistory, TFieldHistory>
        where TItem : IEntity
        where TStatusHistory : IEntity
        where TFieldHistory : IEntity
    {
        /// <summary>
        ///     Observes state snapshot of the item.
        /// </summary>
        IObservable<IReadOnlyList<IItemStateSnapshot<TStatusHistory, TFieldHistory>>> ObserveStateSnapshots(
            TItem item,
            TimeSpan snapshotGroupingTimeSpan,
            TimeSpan? throttling = null);
    }
}
