using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Common.TransformedEntity.Contract
{
    /// <summary>
    ///     Contains extensions that hand collections to entities.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        ///     Wraps the list in a read-only view; later changes to the list show through it.
        /// </summary>
        public static IReadOnlyCollection<T> AsReadOnlyCollection<T>(this IList<T> list)
        {
            return new ReadOnlyCollection<T>(list);
        }
    }
}
