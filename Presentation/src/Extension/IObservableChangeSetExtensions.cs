/*
 * Sorts DynamicData change-set streams by ReceivedDate and then by CreatedDate. The items are
 * either entities or view models that expose an entity through a selector. List streams go through
 * ObservableListEx.Sort and string-keyed cache streams through ObservableCacheEx.Sort, each with a
 * SortExpressionComparer built from the two dates. A missing ReceivedDate becomes MaxValue when
 * sorting descending and MinValue when sorting ascending, so items not yet received lead the
 * result in both orders.
 */
using System;
using System.Reactive;
using Business.Contract.Model;
using Common.Extension;
using DynamicData;
using DynamicData.Binding;

namespace Presentation.Extension
{
    public static class IObservableChangeSetExtensions
    {
        public static IObservable<IChangeSet<TEntity>> SortByEntityDescending<TEntity>(this IObservable<IChangeSet<TEntity>> source)
            where TEntity : IEntity, ISynchronizable
        {
            source.AssertNotNull(nameof(source));

            // Example: received dates 3 and 5 plus one null sort as null, 5, 3. Two items with the
            // same received date put the later CreatedDate first.
            return ObservableListEx.Sort(source,
                                         SortExpressionComparer<TEntity>.Descending(t => t.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(t => t.CreatedDate));
        }

        public static IObservable<IChangeSet<TViewModel>> SortByEntityDescending<TViewModel, TEntity>(this IObservable<IChangeSet<TViewModel>> source,
                                                                                                      Func<TViewModel, TEntity> entitySelector)
            where TEntity : IEntity, ISynchronizable
        {
            source.AssertNotNull(nameof(source));
            entitySelector.AssertNotNull(nameof(entitySelector));

            // entitySelector is invoked for both keys on every comparison, so the entity it
            // returns for a view model decides that view model's position each time the list is
            // re-sorted.
            return ObservableListEx.Sort(source,
                                         SortExpressionComparer<TViewModel>.Descending(t => entitySelector(t).ReceivedDate ?? DateTimeOffset.MaxValue)
                                                                           .ThenByDescending(t => entitySelector(t).CreatedDate));
        }

        public static IObservable<IChangeSet<TViewModel, string>> SortByEntityDescending<TViewModel, TEntity>(this IObservable<IChangeSet<TViewModel, string>> source,
                                                                                                              Func<TViewModel, TEntity> entitySelector)
            where TEntity : IEntity, ISynchronizable
        {
            source.AssertNotNull(nameof(source));
            entitySelector.AssertNotNull(nameof(entitySelector));

            // Uses the same comparer as the list overload but sorts a string-keyed cache, so only
            // the order changes and keys are kept.
            return ObservableCacheEx.Sort(source,
                                          SortExpressionComparer<TViewModel>.Descending(t => entitySelector(t).ReceivedDate ?? DateTimeOffset.MaxValue)
                                                                            .ThenByDescending(t => entitySelector(t).CreatedDate));
        }

        public static IObservable<IChangeSet<TEntity>> SortByEntityAscending<TEntity>(this IObservable<IChangeSet<TEntity>> source)
            where TEntity : IEntity, ISynchronizable
        {
            source.AssertNotNull(nameof(source));

            // Example: received dates 3 and 5 plus one null sort as null, 3, 5, because the null
            // becomes MinValue. Ties put the earlier CreatedDate first.
            return ObservableListEx.Sort(source, SortExpressionComparer<TEntity>.Ascending(t => t.ReceivedDate ?? DateTimeOffset.MinValue).ThenByAscending(t => t.CreatedDate));
        }

        public static IObservable<IChangeSet<TViewModel>> SortByEntityAscending<TViewModel, TEntity>(this IObservable<IChangeSet<TViewModel>> source,
                                                                                                     Func<TViewModel, TEntity> entitySelector)
            where TEntity : IEntity, ISynchronizable
        {
            source.AssertNotNull(nameof(source));
            entitySelector.AssertNotNull(nameof(entitySelector));

            // As in the descending overload, the selector is called on each comparison rather than
            // once per item.
            return ObservableListEx.Sort(source,
                                         SortExpressionComparer<TViewModel>.Ascending(t => entitySelector(t).ReceivedDate ?? DateTimeOffset.MinValue)
                                                                           .ThenByAscending(t => entitySelector(t).CreatedDate));
        }

        public static IObservable<IChangeSet<TViewModel, string>> SortByEntityAscending<TViewModel, TEntity>(this IObservable<IChangeSet<TViewModel, string>> source,
                                                                                                             Func<TViewModel, TEntity> entitySelector)
            where TEntity : IEntity, ISynchronizable
        {
            source.AssertNotNull(nameof(source));
            entitySelector.AssertNotNull(nameof(entitySelector));

            // Cache counterpart of the ascending list overload, with the same null handling and
            // tie-break on CreatedDate.
            return ObservableCacheEx.Sort(source,
                                          SortExpressionComparer<TViewModel>.Ascending(t => entitySelector(t).ReceivedDate ?? DateTimeOffset.MinValue)
                                                                            .ThenByAscending(t => entitySelector(t).CreatedDate));
        }
    }
}
