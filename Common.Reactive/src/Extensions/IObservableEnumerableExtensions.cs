/*
 * Lets callers bind an observable of item sequences to a DynamicData SourceList or SourceCache
 * without naming the collection type. Each method passes its arguments, unchanged, to the two- or
 * three-type-parameter overload of IObservableExtensions, with the collection type fixed to
 * IEnumerable<TItem>. TItem can then be inferred from the observable alone.
 */
using System;
using System.Collections.Generic;

using DynamicData;

namespace Common.Reactive.Extensions
{
    /// <summary>
    /// The <see cref="IObservableExtensions"/> bindings to source lists and caches, in a form whose
    /// item type the compiler infers from the observed collections (<c>out var</c> callers).
    /// </summary>
    public static class IObservableEnumerableExtensions
    {
        /// <summary>
        /// Passes out the list that the called overload creates. useEditDiff and equalityComparer
        /// are forwarded with their defaults of true and null.
        /// </summary>
        public static IObservable<IEnumerable<TItem>> BindToSourceList<TItem>(
            this IObservable<IEnumerable<TItem>> obs,
            out SourceList<TItem> sourceList,
            bool useEditDiff = true,
            IEqualityComparer<TItem> equalityComparer = null) =>
            IObservableExtensions.BindToSourceList<IEnumerable<TItem>, TItem>(obs, out sourceList, useEditDiff, equalityComparer);

        /// <summary>
        /// Binds into a list the caller already owns instead of making a new one.
        /// </summary>
        public static IObservable<IEnumerable<TItem>> BindToSourceList<TItem>(
            this IObservable<IEnumerable<TItem>> obs,
            SourceList<TItem> sourceList,
            bool useEditDiff = true,
            IEqualityComparer<TItem> equalityComparer = null) =>
            IObservableExtensions.BindToSourceList<IEnumerable<TItem>, TItem>(obs, sourceList, useEditDiff, equalityComparer);

        /// <summary>
        /// keySelector gives the cache key of each item, so TProperty becomes the cache's key type.
        /// </summary>
        public static IObservable<IEnumerable<TItem>> BindToSourceCache<TItem, TProperty>(
            this IObservable<IEnumerable<TItem>> obs,
            Func<TItem, TProperty> keySelector,
            out SourceCache<TItem, TProperty> sourceCache) =>
            IObservableExtensions.BindToSourceCache<IEnumerable<TItem>, TItem, TProperty>(obs, keySelector, out sourceCache);
    }
}
