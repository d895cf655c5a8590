/*
 * Wraps an observable list so that its items, each converted on every read, are followed by a
 * fixed set of extra items. Indexing, counting and enumeration all treat the extra items as
 * sitting after the backing items. The change event is not re-raised but passed straight to the
 * backing list, so handlers receive the backing list's own arguments.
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
    /// that appends items given on construction.
    /// </summary>
    public class ReadOnlyObservableCollectionWithAppendedItems<TInputItem, TOutputItem, TObservableCollection> : IReadOnlyList<TOutputItem>, INotifyCollectionChanged
        where TObservableCollection : class, IReadOnlyList<TInputItem>, INotifyCollectionChanged
    {
        private readonly TObservableCollection _backingList;
        private readonly Func<TInputItem, TOutputItem> _conversionDelegate;
        private readonly TOutputItem[] _endItems;

        public ReadOnlyObservableCollectionWithAppendedItems(TObservableCollection backingList, Func<TInputItem, TOutputItem> conversionDelegate, params TOutputItem[] endItems)
        {
            _backingList = backingList;
            _conversionDelegate = conversionDelegate;
            _endItems = endItems;
        }

        public TOutputItem this[int index]
        {
            get
            {
                // Example: with 3 backing items and 2 end items, index 1 returns the converted
                // backing item, and index 4 returns end item 4 − 3 = 1.
                if (index < _backingList.Count)
                    return _conversionDelegate(_backingList[index]);

                int endItemsIndex = index - _backingList.Count;

                return _endItems[endItemsIndex];
            }
        }

        public int Count => _backingList.Count + _endItems.Length;

        /// <summary>
        /// Subscriptions go directly to the backing list, so the sender is the backing list and its
        /// items arrive unconverted; the indices still line up because the appended items come
        /// after every backing item.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                _backingList.CollectionChanged += value;
            }
            remove
            {
                _backingList.CollectionChanged -= value;
            }
        }

        public IEnumerator<TOutputItem> GetEnumerator()
        {
            // Lazily converts the backing items during enumeration, then yields the end items.
            return _backingList.Select(_conversionDelegate).Concat(_endItems).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Same wrapper with an identity conversion, for when the backing items are already the output
    /// type.
    /// </summary>
    public class ReadOnlyObservableCollectionWithAppendedItems<TItem, TObservableCollection>
        : ReadOnlyObservableCollectionWithAppendedItems<TItem, TItem, TObservableCollection>
        where TObservableCollection : class, IReadOnlyList<TItem>, INotifyCollectionChanged
    {
        public ReadOnlyObservableCollectionWithAppendedItems(TObservableCollection backingList, params TItem[] endItems)
            : base(backingList, b => b ,  endItems)
        {
        }
    }

}
