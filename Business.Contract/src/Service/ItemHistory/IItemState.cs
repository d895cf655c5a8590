using System.Collections.Generic;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;

namespace Business.Contract.Service.ItemHistory
{
    /// <summary>
    ///     Show status of an item (issue, form) at a specific point in time.
    /// </summary>
    public interface IItemState<out TStatusHistory, TItemFieldHistory>
    {
        /// <summary>
        ///     Current status.
        /// </summary>
        TStatusHistory LatestStatusHistory { get; }

        /// <summary>
        ///     Last field histories
        /// </summary>
        IDictionary<string, TItemFieldHistory> LatestFieldHistories { get; }
    }
}
