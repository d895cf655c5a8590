/*
 * In-memory LINQ counterparts of the change-set sorts. They order entities, or view models through
 * an entity selector, by ReceivedDate and then by CreatedDate. A null ReceivedDate becomes
 * MaxValue when sorting descending and MinValue when sorting ascending, so unreceived items come
 * first either way. ToObservableRecordDateLabel turns a synchronizable into a stream of labels
 * that is recomputed whenever its created date, received date or synchronization flag changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Business.Contract.Model;
using Common.Extension;
using Presentation.Contract.Converter.RecordDateLabel;
using Presentation.Extension.Converter.RecordDateLabel;
using Presentation.ViewModel.Common;
using ReactiveUI;

namespace Presentation.Extension
{
    public static class ISynchronizableEntityExtensions
    {
        public static IEnumerable<TEntity> SortDescending<TEntity>(this IEnumerable<TEntity> synchronizables)
            where TEntity : IEntity, ISynchronizable
        {
            synchronizables.AssertNotNull(nameof(synchronizables));

            // The null check runs now, but the ordering is deferred until the result is
            // enumerated, and it is repeated on every enumeration.
            return synchronizables.OrderByDescending(s => s.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(s => s.CreatedDate);
        }

        public static IEnumerable<TViewModel> SortDescending<TViewModel, TEntity>(this IEnumerable<TViewModel> synchronizables,
                                                                                  Func<TViewModel, TEntity> entitySelector)
            where TEntity : IEntity, ISynchronizable
        {
            synchronizables.AssertNotNull(nameof(synchronizables));
            entitySelector.AssertNotNull(nameof(entitySelector));

            // The selector is called while the sort keys are extracted, once per key for each
            // item.
            return synchronizables.OrderByDescending(s => entitySelector(s).ReceivedDate ?? DateTimeOffset.MaxValue)
                                  .ThenByDescending(s => entitySelector(s).CreatedDate);
        }

        public static IEnumerable<TEntity> SortAscending<TEntity>(this IEnumerable<TEntity> synchronizables)
            where TEntity : IEntity, ISynchronizable
        {
            synchronizables.AssertNotNull(nameof(synchronizables));

            // Example: received dates 5, null and 3 come out as null, 3, 5, and equal received
            // dates put the earlier CreatedDate first.
            return synchronizables.OrderBy(s => s.ReceivedDate ?? DateTimeOffset.MinValue).ThenBy(s => s.CreatedDate);
        }

        public static IEnumerable<TViewModel> SortAscending<TViewModel, TEntity>(this IEnumerable<TViewModel> synchronizables,
                                                                                 Func<TViewModel, TEntity> entitySelector)
            where TEntity : IEntity, ISynchronizable
        {
            synchronizables.AssertNotNull(nameof(synchronizables));
            entitySelector.AssertNotNull(nameof(entitySelector));

            return synchronizables.OrderBy(s => entitySelector(s).ReceivedDate ?? DateTimeOffset.MinValue).ThenBy(s => entitySelector(s).CreatedDate);
        }

        public static IObservable<RecordDateLabel> ToObservableRecordDateLabel(this ISynchronizable synchronizable,
                                                                               IRecordDateLabelConverter<RecordDateLabel> converter)
        {
            // A null input yields a single null label and then completes, so a binding receives a
            // value instead of an error.
            if (synchronizable == null)
            {
                return Observable.Return<RecordDateLabel>(null);
            }

            // WhenAnyValue emits once on subscription with the current values, so the first label
            // is produced immediately and again after each change to any of the three properties.
            var whenAnById = synchronizable.WhenAnyValue(x => x.CreatedDate, x => x.ReceivedDate, x => x.IsSynchronized);

            // The emitted tuple is ignored, and the converter reads the current state from the
            // synchronizable itself.
            return whenAnById.Select(x => converter.Convert(synchronizable));
        }
    }
}
