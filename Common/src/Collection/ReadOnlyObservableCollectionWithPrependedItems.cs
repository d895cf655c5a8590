/*
 * Wraps an observable list so that a fixed set of items comes before its converted items. Because
 * every backing index moves right by the number of prepended items, the wrapper subscribes to the
 * backing list and re-raises each change with shifted indices and converted new items, using
 * itself as the sender. Indexing converts on each read; nothing is cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Common.Collection
{
    /// <summary>
    /// A read-only <see cref="INotifyCollectionChanged"/> <see cref="IReadOnlyList{T}"/> wrapper over an existing <see cref="INotifyCollectionChanged"/> <see cref="IReadOnlyList{T}"/>
    /// that prepends items given on construction.
    /// </summary>
    public class ReadOnlyObservableCollectionWithPrependedItems<TInputItem, TOutputItem, TObservableCollection> : IReadOnlyList<TOutputItem>, INotifyCollectionChanged
        where TObservableCollection : class, IReadOnlyList<TInputItem>, INotifyCollectionChanged
    {
        private readonly TObservableCollection _backingList;
        private readonly Func<TInputItem, TOutputItem> _conversionDelegate;
        private readonly TOutputItem[] _startItems;

        public ReadOnlyObservableCollectionWithPrependedItems(TObservableCollection backingList, Func<TInputItem, TOutputItem> conversionDelegate, params TOutputItem[] startItems)
        {
            _backingList = backingList;
            _conversionDelegate = conversionDelegate;
            _startItems = startItems;

            // From here on, the backing list's event keeps a reference to this wrapper.
            _backingList.CollectionChanged += HandleCollectionChanged;
        }

        public TOutputItem this[int index]
        {
            get
            {
                // Example: with 2 start items, index 1 returns start item 1, and index 5 returns
                // the converted backing item at 5 − 2 = 3.
                if (index < _startItems.Length)
                    return _startItems[index];

                int actualIndex = index - _startItems.Length;

                return _conversionDelegate(_backingList[actualIndex]);
            }
        }

        public int Count => _backingList.Count + _startItems.Length;

        #region CollectionChanged event
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        #endregion


        public IEnumerator<TOutputItem> GetEnumerator()
        {
            return _startItems.Concat(_backingList.Select(_conversionDelegate)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Translates a backing-list change into the wrapper's coordinates. Example: with 2 start
        /// items, an Add at backing index 0 is raised as an Add at index 2.
        /// </summary>
        private void HandleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventArgs arg = null;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    arg = new NotifyCollectionChangedEventArgs(e.Action, ConvertItems(e.NewItems), e.NewStartingIndex + _startItems.Length);
                    break;
                case NotifyCollectionChangedAction.Move:
                    arg = new NotifyCollectionChangedEventArgs(e.Action, ConvertItems(e.NewItems), e.NewStartingIndex + _startItems.Length, e.OldStartingIndex + _startItems.Length);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Removed items are passed on as the backing list's input items, without
                    // conversion.
                    arg = new NotifyCollectionChangedEventArgs(e.Action, e.OldItems, e.OldStartingIndex + _startItems.Length);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // The new items are converted, but the old items stay as they came from the
                    // backing list.
                    arg = new NotifyCollectionChangedEventArgs(e.Action, ConvertItems(e.NewItems), e.OldItems, e.NewStartingIndex + _startItems.Length);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // A reset carries no indices, so the original arguments are passed through
                    // unchanged.
                    arg = e;
                    break;

            }
            CollectionChanged?.Invoke(this, arg);
        }

        private IList ConvertItems(IList items)
        {
            // Returns null for a null list; otherwise it builds a new list, so the event holds
            // converted items rather than a lazy query.
            return items?.Cast<TInputItem>().Select(_conversionDelegate).ToList();
        }
    }

/// <summary>
/// A read-only <see cref="INotifyCollectionChanged"/> <see cref="IReadOnlyList{T}"/> wrapper over an existing <see cref="INotifyCollectionChanged"/> <see cref="IReadOnlyList{T}"/>
/// that prepends items given on construction.
/// </summary>
public class ReadOnlyObservableCollectionWithPrependedItems<TItem, TObservableCollection> 
        : ReadOnlyObservableCollectionWithPrependedItems<TItem, TItem, TObservableCollection>
        where TObservableCollection : class, IReadOnlyList<TItem>, INotifyCollectionChanged
    {
        /// <summary>
        /// Identity-conversion form for backing items that are already the output type.
        /// </summary>
        public ReadOnlyObservableCollectionWithPrependedItems(TObservableCollection backingList, params TItem[] startItems)
            : base(backingList, b => b,  startItems)
        {
        }
    }

}
