using System;
using System.Linq;
using System.Reactive.Linq;
using DynamicData;
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Observer;

namespace Business.Extension.Entity
{
    /// <summary>
    /// Static helper class with extension methods to handle binding references to lists
    /// </summary>
    public static class ObservableChildEntityExtensions
    {
        /// <summary>
        /// Extension method to create and manage the binding relationship between the given observable and source list given
        /// </summary>
        /// <typeparam name="T">Type of realm entity that the observable should return</typeparam>
        /// <param name="observable">Observable instance</param>
        /// <param name="sourceList">Source List instance that will be manipulated by entity child instances given by the observable given</param>
        /// <returns>The new subscription instance that manages the binding relationship</returns>
        public static IDisposable Bind<T>(this IObservable<IEntityChild<T>> observable, ISourceList<T> sourceList) where T : class, IEntity
        {
            // Arg pusher checks
            if (observable == null)
            {
                // The checks run before subscribing, so a bad argument fails at bind time rather
                // than inside the stream.
                throw new ArgumentNullException(nameof(observable));
            }
            if (sourceList == null)
            {
                throw new ArgumentNullException(nameof(sourceList));
            }

            // Subscribe to the observable and maniuplate the source list based on the action type returned by the observable
            return observable.Where(x => x != null)
                .Subscribe(d =>
                {
                    // Only Insert and Delete change the list; any other action is ignored without
                    // notice.
                    switch (d.Action)
                    {
                        case DependencyAction.Added:
                            // Inserts are not checked against existing IDs, so a repeated Insert
                            // for the same entity adds a duplicate.
                            sourceList.Edit(list => list.Add(d.Entity));
                            break;
                        case DependencyAction.Removed:
                            // The lookup runs inside Edit, so finding and removing happen as one
                            // change set. Only the first element with a matching Id is removed,
                            // and a missing Id does nothing.
                            sourceList.Edit(list =>
                            {
                                // Find the element in the list with the same ID as the one contained within d (IEntityChild<T>)
                                var element = list.FirstOrDefault(i => i.Id == d.Entity.Id);
                                if (element != null)
                                {
                                    // Remove this element from the list
                                    list.Remove(element);
                                }
                            });
                            break;
                    }
                }, ex =>
                {
                    // A stream error is only written to the console. After OnError the
                    // subscription ends, and later changes no longer reach the list.
                    Console.WriteLine(ex);
                });
        }

        /// <summary>
        /// Extension method to create and manage the binding relationship between the given observable and source list given, using a conversion method such that type T provided by the observable is different to type V in the given source list
        /// </summary>
        /// <typeparam name="T">Type of realm entity that the observable should return</typeparam>
        /// <typeparam name="V">Type of object that should be inserted into the target source list</typeparam>
        /// <param name="observable">Observable instance</param>
        /// <param name="sourceList">Source List instance that will be manipulated by entity child instances given by the observable given</param>
        /// <param name="conversionMethod">Conversion method that will be used to create a V type object out of the given entity of type T</param>
        /// <param name="idSelector">Optional property selector on type V (objects in the list being manipulated) to use as the identifier in the <see cref="DependencyAction.Removed"/> case</param>
        /// <returns>The new subscription instance that manages the binding relationship</returns>
        public static IDisposable Bind<T, V>(this IObservable<IEntityChild<T>> observable, ISourceList<V> sourceList, Func<T, V> conversionMethod, Func<V, string> idSelector = null) where T : class, IEntity where V : class, IEntity
        {
            // Arg pusher checks
            if (observable == null)
            {
                throw new ArgumentNullException(nameof(observable));
            }
            if (sourceList == null)
            {
                throw new ArgumentNullException(nameof(sourceList));
            }
            if (conversionMethod == null)
            {
                throw new ArgumentNullException(nameof(conversionMethod));
            }
            // Without a selector, items are matched by their IEntity Id.
            idSelector = idSelector ?? (v => v.Id);

            // Subscribe to the observable and maniuplate the source list based on the action type returned by the observable
            return observable.Where(x => x != null)
                .Subscribe(d =>
                {
                    switch (d.Action)
                    {
                        case DependencyAction.Added:
                            // Each insert calls conversionMethod once; its result is added as is,
                            // even when null, and duplicates are not checked.
                            sourceList.Edit(list => list.Add(conversionMethod(d.Entity)));
                            break;
                        case DependencyAction.Removed:
                            string itemId;
                            try
                            {
                                // The deleted entity is converted so its ID is taken from the same
                                // selector used on list items, keeping both sides of the match
                                // consistent.
                                itemId = idSelector(conversionMethod(d.Entity));
                            }
                            catch // Cater for null entity casting failure exception
                            {
                                // If the conversion or selector throws, the entity's own Id is
                                // used instead. This only matches items whose selector value
                                // equals that Id.
                                itemId = d.Entity.Id;
                            }
                            
                            sourceList.Edit(list =>
                            {
                                // Find the element in the list with the same ID as the passed in id
                                var element = list.FirstOrDefault(i => idSelector(i) == itemId);
                                if (element != null)
                                {
                                    // Remove this element from the list
                                    list.Remove(element);
                                }
                            });
                            break;
                    }
                }, ex =>
                {
                    // Stream errors end the binding after being logged to the console; they are
                    // not rethrown to the caller.
                    Console.WriteLine(ex);
                });
        }
    }
}
