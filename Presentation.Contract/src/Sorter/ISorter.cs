using System;
using System.Collections.Generic;

namespace Presentation.Contract.Sorter
{
    /// <summary>
    /// This interface declares methods for sorting values.
    /// </summary>
    /// <typeparam name="T">Type of values to sort</typeparam>
    public interface ISorter<T>
    {
        /// <summary>
        /// Returns the sorted values by the sorter logic as <see cref="IEnumerable{T}" />.
        /// </summary>
        /// <param name="values">Unsorted values</param>
        /// <returns>Sorted values</returns>
        IEnumerable<T> Sort(IEnumerable<T> values);
    }
}
