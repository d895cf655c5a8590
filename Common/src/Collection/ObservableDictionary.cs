/*
 * Adds change events to a Dictionary, but only for Add and Clear called on this type. Each of
 * those first changes the base dictionary, then raises CollectionChanged and a Count
 * PropertyChanged through OnChanged.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Common.Collection
{
    /// <summary>
    /// Add and Clear hide the Dictionary members with new, so calls through a Dictionary or
    /// IDictionary reference raise no events.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// base.Add throws on a duplicate key before any event is raised, so listeners see only
        /// adds that succeeded.
        /// </summary>
        public new void Add(TKey key, TValue value)
        {
            base.Add(key, value);

            OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                new KeyValuePair<TKey, TValue>(key, value)));
        }

        /// <summary>
        /// A Reset is raised even if the dictionary was already empty.
        /// </summary>
        public new void Clear()
        {
            base.Clear();

            OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// CollectionChanged is raised before PropertyChanged, and the only property reported is
        /// Count.
        /// </summary>
        private void OnChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
        }
    }
}
