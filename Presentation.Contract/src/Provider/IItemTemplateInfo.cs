using System.Collections.Generic;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface represents item template info, which is basically an item template accompanied by item statuses/statuses.
    /// </summary>
    public interface IItemTemplateInfo<out TTemplate>
    {
        /// <summary>
        /// Gets the item template.
        /// </summary>
        TTemplate ItemTemplate { get; }
    }

    /// <summary>
    /// This interface represents item template info, which is basically an item template accompanied by item statuses/statuses.
    /// </summary>
    public interface IItemTemplateInfo<out TTemplate, out TStatus> : IItemTemplateInfo<TTemplate>
    {
        /// <summary>
        /// Gets the item statuses. For example issue statuses or form statuses.
        /// </summary>
        IEnumerable<TStatus> ItemStatuses { get; }
    }
}
