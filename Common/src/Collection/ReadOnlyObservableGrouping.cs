/*
 * Pairs a key with a read-only observable collection, and Count, enumeration and change
 * notifications all read that live collection. Subscribing to the grouping's change event
 * subscribes to the collection itself, so handlers receive the collection's own sender and
 * arguments.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Common.Contract.Collection;

namespace Common.Collection
{
    /// <summary>
    /// A read-only observable grouping class.
    /// </summary>
    public class ReadOnlyObservableGrouping<K, V> : IObservableGrouping<K, V>
    {
        private K _key;
        private ReadOnlyObservableCollection<V> _values;

        public ReadOnlyObservableGrouping(K key, ReadOnlyObservableCollection<V> values)
        {
            _key = key;
            _values = values;
        }

        public K Key => _key;

        public ReadOnlyObservableCollection<V> Values => _values;

        public int Count => Values.Count;

        /// <summary>
        /// The contract's Values is satisfied by the same collection, seen as a plain sequence.
        /// </summary>
        IEnumerable<V> IObservableGrouping<K, V>.Values => Values;

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            // The cast is needed because the read-only observable collection exposes its change
            // event publicly only through the interface.
            add => ((INotifyCollectionChanged)_values).CollectionChanged += value;

            remove => ((INotifyCollectionChanged)_values).CollectionChanged -= value;
        }

        public IEnumerator<V> GetEnumerator()
        {
            return Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Values.GetEnumerator();
            
        }
    }
}
