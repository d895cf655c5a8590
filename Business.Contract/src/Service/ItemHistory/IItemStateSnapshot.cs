using Business.Contract.Model;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using System;
using System.Collections.Generic;

namespace Business.Contract.Service.ItemHistory
{
    /// <summary>
    ///     Shows snapshot of item state before and after specific changes.
    /// </summary>
    public interface IItemStateSnapshot<TStatusHistory, TFieldHistory>
    {
        /// <summary>
        ///     Current user.
        /// </summary>
        IUser User { get; }

        /// <summary>
        ///     Team.
        /// </summary>
        ITeam Team { get; }

        /// <summary>
        ///     Timestamp of snapshot start.
        /// </summary>
        DateTimeOffset SnapshotStartDate { get; }

        /// <summary>
        ///     Previous item state.
        ///     <c>null</c> if this is the first state.
        /// </summary>
        IItemState<TStatusHistory, TFieldHistory> OldState { get; }

        /// <summary>
        ///     New item state.
        /// </summary>
        IItemState<TStatusHistory, TFieldHistory> NewState { get; }

        /// <summary>
        ///     Changes that were made.
        /// </summary>
        IEnumerable<IStateChange> Changes { get; }
    }
}
