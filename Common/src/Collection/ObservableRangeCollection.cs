/*
 * Changes the collection's contents in bulk through the protected Items list, which raises no
 * events for each item. It then raises one Reset through RaiseReset, so a bound view refreshes
 * once instead of once per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Common.Collection
{
    /// <summary>
    /// An <see cref="ObservableCollection{T}"/> that adds or replaces many items with a single
    /// Reset notification.
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            // Throws if a CollectionChanged handler is changing the collection again while an
            // event is still running.
            CheckReentrancy();

            // A null items argument throws here, after the reentrancy check and before any change.
            foreach (var item in items)
            {
                Items.Add(item);
            }

            RaiseReset();
        }

        public void ReplaceRange(IEnumerable<T> items)
        {
            CheckReentrancy();

            // With an empty sequence, the collection ends up empty and a Reset is still raised.
            Items.Clear();

            foreach (var item in items)
            {
                Items.Add(item);
            }

            RaiseReset();
        }

        private void RaiseReset()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            // "Item[]" is the indexer's property name, which tells bindings that items by index
            // have changed.
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
