/*
 * Extension operators over observables of values or of item sequences. BindTo drops values that
 * already equal the target property, then binds on the given scheduler. The BindToSourceList and
 * BindToSourceCache overloads mirror each emitted sequence into a DynamicData list or cache as a
 * side effect and pass the sequence on unchanged. DisposeMany disposes the previous batch of items
 * when a new batch arrives. ObserveChanges compares consecutive batches by key and reports added
 * and removed items to a callback. The side effects run only while the returned observable is
 * subscribed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Concurrency;

using Common.Extension;

using DynamicData;
using ReactiveUI;

namespace Common.Reactive.Extensions
{
    public static class IObservableExtensions
    {
        public static IDisposable BindTo<TValue, TTarget>(
            this IObservable<TValue> observable,
            TTarget target,
            Expression<Func<TTarget, TValue>> expression,
            IScheduler scheduler)
            where TTarget : class
        {
            observable.AssertNotNull(nameof(observable));
            target.AssertNotNull(nameof(target));
            expression.AssertNotNull(nameof(expression));

            // The expression is compiled on the first value and then reused. The compiled getter
            // reads the target's current value, so a value equal to it is filtered out before
            // ObserveOn; for example, emitting 5 while the property is already 5 passes nothing
            // on.
            var compiledExpression = new Lazy<Func<TTarget, TValue>>(
                () => expression.Compile());

            return observable
                .Where(value => Equals(value, compiledExpression.Value(target)) == false) // Avoid StackOverfolow in OneWay Bindings
                .ObserveOn(scheduler)
                .BindTo(target, expression);
        }


        public static IObservable<TEnumerable> BindToSourceList<TEnumerable, TItem>(
            this IObservable<TEnumerable> obs,
            out SourceList<TItem> sourceList,
            bool useEditDiff = true,
            IEqualityComparer<TItem> equalityComparer = null)
            where TEnumerable : IEnumerable<TItem>
        {
            sourceList = new SourceList<TItem>();

            return BindToSourceList(obs, sourceList, useEditDiff, equalityComparer);
        }
        public static IObservable<TEnumerable> BindToSourceList<TEnumerable, TItem>(
            this IObservable<TEnumerable> obs,
            SourceList<TItem> sourceList,
            bool useEditDiff = true,
            IEqualityComparer<TItem> equalityComparer = null)
            where TEnumerable : IEnumerable<TItem>
        {
            return obs.Do(items =>
            {
                // With useEditDiff, EditDiff brings the list in line with items using
                // equalityComparer. Otherwise the list is cleared and refilled inside one Edit, so
                // subscribers see a single change set.
                if (useEditDiff)
                    sourceList.EditDiff(items, equalityComparer);
                else
                    sourceList.Edit(l =>
                    {
                        l.Clear();
                        l.AddRange(items);
                    });
            });
        }

        public static IObservable<IEnumerable<TItem>> DisposeMany<TItem>(
            this IObservable<IEnumerable<TItem>> observable)
            where TItem : IDisposable
        {
            var obs = Observable.Create<IEnumerable<TItem>>(observer =>
             {
                 // Each subscription builds its own disposables, so separate subscribers never
                 // dispose each other's items.
                 var disposable = new CompositeDisposable();

                 // Setting a new batch's CompositeDisposable on the SerialDisposable disposes the
                 // batch it replaces. Items of one batch are disposed when the next batch arrives,
                 // and the last batch is disposed when the subscription ends.
                 var elementsDisposable = new SerialDisposable().DisposeWith(disposable);

                 observable.Select(elts =>
                 {
                     var elementDisposables = new CompositeDisposable();
                     elementsDisposable.Disposable = elementDisposables;

                     // ToList runs DisposeWith on every item right away and only once, instead of
                     // each time a lazy sequence is enumerated.
                     return elts.Select(e => e.DisposeWith(elementDisposables)).ToList();
                 })
                 .Subscribe(observer)
                 .DisposeWith(disposable);

                 return disposable;
             });

            return obs;
        }


        public static IObservable<TEnumerable> BindToSourceCache<TEnumerable, TItem, TProperty>(
            this IObservable<TEnumerable> obs,
            Func<TItem, TProperty> keySelector,
            out SourceCache<TItem, TProperty> sourceCache)
            where TEnumerable : IEnumerable<TItem>
        {
            var backingSourceCache = new SourceCache<TItem, TProperty>(keySelector);
            sourceCache = backingSourceCache;

            return obs.Do(items =>
            {
                backingSourceCache.Edit(l =>
                {
                    // Cached items whose keys are missing from the new batch are removed, then
                    // AddOrUpdate inserts or replaces the rest. After the edit the cache holds one
                    // item per key of the batch.
                    var itemsKeys = new HashSet<TProperty>(items.Select(i => keySelector(i)).Distinct());
                    var deletedKeys = l.Items.Select(i => keySelector(i)).Where(k => !itemsKeys.Contains(k))
                        .ToList();

                    l.RemoveKeys(deletedKeys);
                    l.AddOrUpdate(items);
                });
            });
        }

        public static IObservable<IEnumerable<TItem>> ObserveChanges<TItem, TProperty>(
            this IObservable<IEnumerable<TItem>> observable,
            Func<TItem, TProperty> propertySelector,
            ChangeCallback<TItem> callback,
            bool skipInitialItems = true)
        {
            // This snapshot is captured once per call, not once per subscription, so every
            // subscription to the returned observable shares and overwrites the same previous
            // batch.
            IDictionary<TProperty, TItem> existingItemsDic = null;

            var changes = observable.Do(items =>
            {
                // ToDictionary throws on a duplicate key, so each batch must have keys that are
                // unique under propertySelector.
                var newItemDic = items.ToDictionary(propertySelector, p => p);

                //First time
                if (existingItemsDic == null)
                {
                    existingItemsDic = newItemDic;

                    //If skip, return
                    if (skipInitialItems == true)
                        return;

                    // On the first batch, with skipInitialItems false, every item is reported as
                    // added and none as removed.
                    callback?.Invoke(items, Enumerable.Empty<TItem>());
                    return;
                }

                //Check removed items
                var removedItems = (from kvp in existingItemsDic where !newItemDic.Keys.Contains(kvp.Key) select kvp.Value);
                //Check added items
                var addedItems = (from kvp in newItemDic where !existingItemsDic.Keys.Contains(kvp.Key) select kvp.Value);

                callback?.Invoke(addedItems, removedItems);

                existingItemsDic = newItemDic;
            });

            return changes;
        }

        public delegate void ChangeCallback<TItem>(IEnumerable<TItem> addedItems, IEnumerable<TItem> removedItems);
    }
}
