/*
 * Mirrors a stream of child add and remove notifications into an ObservableCollection, storing the
 * entities either as they are or after converting each one. Added entities are appended. For
 * Removed, the first element whose id matches is removed. Null notifications are filtered out and
 * other actions are ignored. A stream error is written to the console, after which Rx delivers
 * nothing more. Disposing the returned handle stops the mirroring.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Observer;

namespace EntitySynchronizer.Extensions
{
    public static class ObservableExtensions
    {
        public static IDisposable Bind<T>(this IObservable<IEntityChild<T>> observable, ObservableCollection<T> observableCollection)
            where T : class, IEntity
        {
            if (observable == null)
            {
                throw new ArgumentNullException(nameof(observable));
            }
            if (observableCollection == null)
            {
                throw new ArgumentNullException(nameof(observableCollection));
            }

            return observable.Where(x => x != null)
                             .Subscribe(d =>
                             {
                                 // Actions other than Added and Removed fall through to default
                                 // and leave the collection unchanged.
                                 switch (d.Action)
                                 {
                                     case DependencyAction.Added:
                                         // There is no duplicate check. An entity added twice
                                         // appears twice, and one Removed takes out only one copy.
                                         observableCollection.Add(d.Entity);
                                         break;
                                     case DependencyAction.Removed:
                                         // Despite its name, itemIndex holds the matching element
                                         // itself, or null when no element has that Id. In that
                                         // case the collection is left as it is.
                                         var itemIndex = observableCollection.FirstOrDefault(i => i.Id == d.Entity.Id);
                                         if (itemIndex != null)
                                         {
                                             observableCollection.Remove(itemIndex);
                                         }
                                         break;
                                     default:
                                         break;
                                 }
                             }, ex =>
                             {
                                 // Only logs. By Rx rules the subscription is terminated after an
                                 // error.
                                 Console.WriteLine(ex);
                             });
        }

        public static IDisposable Bind<T, V>(this IObservable<IEntityChild<T>> observable, ObservableCollection<V> observableCollection, Func<T, V> conversionMethod, Func<V, string> idSelector = null)
            where T : class, IEntity
            where V : class, IEntity
        {
            if (observable == null)
            {
                throw new ArgumentNullException(nameof(observable));
            }
            if (observableCollection == null)
            {
                throw new ArgumentNullException(nameof(observableCollection));
            }
            if (conversionMethod == null)
            {
                throw new ArgumentNullException(nameof(conversionMethod));
            }
            // With no selector given, converted items are matched on their own Id.
            idSelector = idSelector ?? ((v) => v.Id);

            return observable.Where(x => x != null)
                             .Subscribe(d =>
                             {
                                 switch (d.Action)
                                 {
                                     case DependencyAction.Added:
                                         // Every Added notification stores a newly converted value
                                         // with no duplicate check.
                                         observableCollection.Add(conversionMethod(d.Entity));
                                         break;
                                     case DependencyAction.Removed:
                                         string itemId;
                                         // The removed entity is converted again so its id comes
                                         // from the same selector applied to collection items. If
                                         // conversion or selection throws, the source entity's Id
                                         // is used. Example: if conversion turns entity "7" into
                                         // an item whose selector gives "A7", then the item whose
                                         // selector also gives "A7" is removed.
                                         try
                                         {
                                             itemId = idSelector?.Invoke(conversionMethod(d.Entity));
                                         }
                                         catch
                                         {
                                             itemId = d.Entity.Id;
                                         }
                                         // Selector results are compared as strings. Only the
                                         // first match is removed.
                                         var itemIndex = observableCollection.FirstOrDefault(i => idSelector?.Invoke(i) == itemId);
                                         if (itemIndex != null)
                                         {
                                             observableCollection.Remove(itemIndex);
                                         }
                                         break;
                                     default:
                                         break;
                                 }
                             }, ex =>
                             {
                                 Console.WriteLine(ex);
                             });
        }
    }
}
