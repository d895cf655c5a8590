using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Extension
{
    /// <summary>
    ///     Contains <see cref="ICollection{T}"/> extensions.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        ///     Disposes all items of the collection and clears the collection
        /// </summary>
        /// <typeparam name="T">Type of data items</typeparam>
        /// <param name="collection">Collection to be disposed</param>
        /// <exception cref="ArgumentNullException">The <paramref name="collection"/> argument is null.</exception>
        public static void DisposeItemsAndClear<T>(this ICollection<T> collection)
            where T : IDisposable
        {
            // A null collection throws before any item is disposed; items are disposed even when
            // the collection is read-only, only the clear is skipped.
            collection.AssertNotNull(nameof(collection));

            // Dispose all items
            foreach (var streamBuffer in collection)
                streamBuffer.Dispose();

            // Clear the collection
            if (!collection.IsReadOnly)
                collection.Clear();
        }

        /// <summary>
        ///     Splits a collection into chunks of size <paramref name="chunkSize"/>
        /// </summary>
        public static T[][] Split<T>(this ICollection<T> self, int chunkSize)
        {
            var chunks = new List<T[]>();
            // Rounds up so a short final chunk is kept: 10 items with chunkSize 3 give 4 chunks of
            // sizes 3, 3, 3 and 1. A chunkSize of zero or less gives no usable count.
            var totalNrOfChunks = (int)Math.Ceiling((double)self.Count / chunkSize);

            for (var i = 0; i < totalNrOfChunks; i++)
            {
                var from = i * chunkSize;
                var to = from + chunkSize;
                var currentChunkSize = new List<T>(chunkSize);

                // ElementAt is evaluated per item, so collections without index access are walked
                // from the start each time.
                for (var currentItem = from; currentItem < to && currentItem < self.Count; currentItem++)
                    currentChunkSize.Add(self.ElementAt(currentItem));

                chunks.Add(currentChunkSize.ToArray());
            }

            return chunks.ToArray();
        }

        /// <summary>
        ///     Wraps a list in a <see cref="Common.Collection.ReadOnlyLazyConvertedList{TFrom, TTo}"/> that converts each item on first access
        /// </summary>
        public static IReadOnlyList<TTo> ToReadOnlyLazyConvertedList<TFrom, TTo>(this IReadOnlyList<TFrom> source, Func<TFrom, TTo> conversion) =>
            new Common.Collection.ReadOnlyLazyConvertedList<TFrom, TTo>(source, conversion);
    }
}
