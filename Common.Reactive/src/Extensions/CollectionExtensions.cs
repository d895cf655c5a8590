using System;
using System.Reactive.Linq;
using System.Collections;
using System.Collections.Specialized;

using Common.Extension;

using DynamicData.Binding;

namespace Common.Reactive.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        ///     Gets the number of elements contained in the <see cref="ICollection"/>.
        /// </summary>
        /// <typeparam name="T">The type of items within the collection</typeparam>
        /// <param name="collection">The collection to observe</param>
        /// <returns>
        ///     An observable which emits the number of elements contained in the <see cref="ICollection"/>.
        /// </returns>
        public static IObservable<int> ObserveCount<T>(this T collection)
            where T : class, ICollection, INotifyCollectionChanged
        {
            collection.AssertNotNull(nameof(collection));

            // Deferred so that Count is read when each subscriber subscribes, not when this method
            // is called. Move and replace events leave the count unchanged and are dropped as
            // duplicates.
            return Observable.Defer(
                () => collection.ObserveCollectionChanges()
                    .Select(e => (e.Sender as ICollection)?.Count ?? 0)
                    .StartWith(collection.Count))
                .DistinctUntilChanged();
        }
    }
}
