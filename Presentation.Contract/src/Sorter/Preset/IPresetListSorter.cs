using Business.Contract.Model.Preset;
using System.Collections.Generic;

namespace Presentation.Contract.Sorter.Preset
{
    /// <summary>
    /// This interface declares methods for sorting preset list values.
    /// </summary>
    public interface IPresetListSorter
    {
        /// <summary>
        /// Sorts the preset list and its values returning <see cref="IReadOnlyDictionary{TKey, TValue}" />.
        /// </summary>
        /// <param name="listPreset">List preset which values are to be sorted</param>
        /// <returns>List preset values sorted</returns>
        IReadOnlyDictionary<string, object> Sort(IListPreset listPreset);

        /// <summary>
        /// Sorts the preset list and its values returning <see cref="IReadOnlyDictionary{TKey, TValue}" />.
        /// </summary>
        /// <param name="listPresetValue">List preset value which values are to be sorted</param>
        /// <param name="recursiveSort">Whether the sorting should be executed recursively for all nested list/item <see cref="IPreset" />s</param>
        /// <returns>List preset values sorted</returns>
        IReadOnlyDictionary<string, object> Sort(IReadOnlyDictionary<string, object> listPresetValue, bool recursiveSort = false);
    }
}
