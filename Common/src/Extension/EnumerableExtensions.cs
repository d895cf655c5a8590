using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Extension
{
    /// <summary>
    ///     Contains <see cref="IEnumerable{T}"/> extensions
    /// </summary>
    public static class EnumerableExtensions
    {
        #region Classes

        /// <summary>
        /// Disposes lazily: the sequence is enumerated only when Dispose is called, so a deferred
        /// query is evaluated at that moment.
        /// </summary>
        private class EnumerableDisposer<T> : IDisposable
        {
            #region Fields

            /// <summary>
            ///     The internal sequence that will be disposed
            /// </summary>
            private IEnumerable<T> _enumerable;

            #endregion

            #region Constructors

            /// <summary>
            ///     Initializes a new instance of the <see cref="EnumerableDisposer{T}"/> class.
            /// </summary>
            /// <param name="enumerable">Value to be disposed</param>
            public EnumerableDisposer(IEnumerable<T> enumerable) => _enumerable = enumerable;

            #endregion

            #region Methods

            /// <summary>
            ///     Performs the foreach-loop dispose
            /// </summary>
            public void Dispose()
            {
                foreach (var disposable in _enumerable)
                {
                    // An item already disposed is skipped; any other exception from an item stops
                    // the loop and the remaining items stay undisposed.
                    try
                    {
                        (disposable as IDisposable)?.Dispose();
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            }

            #endregion
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Checks whether the given <paramref name="enumerable"/> contains the 
        ///     <paramref name="comparand"/> or whether the <paramref name="enumerable"/> is empty.
        /// </summary>
        /// <remarks>
        ///     Usage in White-/Blacklists where an empty collection is treated fine.
        /// </remarks>
        /// <param name="enumerable">A enumerable sequence to be checked</param>
        /// <param name="comparand">First value to compare with the others</param>
        public static bool ContainsOrIsEmpty<T>(this IEnumerable<T> enumerable, T comparand)
        {
            enumerable.AssertNotNull(nameof(enumerable));

            // An empty list counts as a match for any comparand, so an empty whitelist lets
            // everything through.
            return enumerable.IsEmpty() || enumerable.Contains(comparand);
        }

        /// <summary>
        ///     Checks whether the given <paramref name="enumerable"/> contains the 
        ///     <paramref name="comparand"/> sequence or whether the <paramref name="enumerable"/> is empty.
        /// </summary>
        /// <remarks>
        ///     Usage in White-/Blacklists where an empty collection is treated fine.
        /// </remarks>
        /// <param name="enumerable">A enumerable sequence to be checked</param>
        /// <param name="comparand">A enumerable sequence which values should be in the first sequence</param>
        public static bool IntersectsOrIsEmpty<T>(this IEnumerable<T> enumerable, IEnumerable<T> comparand)
        {
            enumerable.AssertNotNull(nameof(enumerable));

            // comparand is not checked here; a null comparand makes Intersect throw unless the
            // enumerable is empty.
            return enumerable.IsEmpty() || enumerable.Intersect(comparand).Any();
        }

        /// <summary>
        ///     Checks whether the given <paramref name="enumerable"/> is empty.
        /// </summary>
        /// <param name="enumerable">A enumerable sequence to be checked</param>
        public static bool IsEmpty<T>(this IEnumerable<T> enumerable)
        {
            enumerable.AssertNotNull(nameof(enumerable));

            return !enumerable.Any();
        }

        /// <summary>
        ///     Gets all <typeparamref name="TItem" /> elements that are in each enumerable
        /// </summary>
        /// <typeparam name="TEnumerable">Type of the enumerable containing all <typeparamref name="TItem" /></typeparam>
        /// <typeparam name="TItem">Type of the item in each enumerable</typeparam>
        /// <param name="enumerable">To be examined enumerable</param>
        /// <param name="equalityComparer">Equality comparer to compare two <typeparamref name="TItem" /> with</param>
        /// <returns>A new enumerable that contains all items of each enumerable</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="enumerable" /> argument is null.</exception>
        public static IEnumerable<TItem> IntersectAll<TEnumerable, TItem>(this IEnumerable<TEnumerable> enumerable, IEqualityComparer<TItem> equalityComparer = null)
            where TEnumerable : IEnumerable<TItem>
        {
            enumerable.AssertNotNull(nameof(enumerable));

            // Materialized once to count the sequences; the later First and Skip calls enumerate
            // the original source again.
            var enumerables = enumerable.ToList();

            if (enumerables.Count == 0)
                return Enumerable.Empty<TItem>();

            // With a single sequence it is returned as is, without removing duplicates or applying
            // the comparer.
            if (enumerables.Count == 1)
                return enumerable.First();

            HashSet<TItem> firstHashSet;
            if (equalityComparer != null)
                firstHashSet = new HashSet<TItem>(enumerable.First(), equalityComparer);
            else
                firstHashSet = new HashSet<TItem>(enumerable.First());

            // The first set is mutated in place by each IntersectWith, so the result holds only
            // items present in every sequence, e.g. {1,2,3}, {2,3}, {3,4} give {3}.
            return enumerable.Skip(1)
                                    .Aggregate(firstHashSet, (h, e) =>
                                    {
                                        h.IntersectWith(e);
                                        return h;
                                    });
        }
        
#if !NET6_0_OR_GREATER
        // From .NET 6 on, System.Linq's DistinctBy does the same and callers importing both
        // namespaces would find two equal candidates.
        /// <summary>
        ///     Returns all distinct elements in the sequence
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            // Keys use the default equality comparer; the first element per key wins and later
            // ones are dropped. Evaluation is deferred, so the key set is rebuilt per enumeration.
            var seenKeys = new HashSet<TKey>();

            foreach (var element in source)
            {
                if (seenKeys.Add(keySelector(element)))
                    yield return element;
            }
        }
#endif

        /// <summary>
        ///     Disposes the enumerable <paramref name="enumerable"/>.
        /// </summary>
        /// <param name="enumerable">Sequence to be disposed.</param>
        public static IDisposable CreateDisposeAllHandle<T>(this IEnumerable<T> enumerable)
            where T : IDisposable
        {
            enumerable.AssertNotNull(nameof(enumerable));

            return new EnumerableDisposer<T>(enumerable);
        }

        #endregion
    }
}
