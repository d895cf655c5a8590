/*
 * Exposes an observable dictionary as a read-only view that still reports changes, plus a variant
 * that owns the disposable values it holds. The read-only type passes the inner dictionary to the
 * ReadOnlyDictionary base, so reads see later changes to it, and forwards PropertyChanged
 * subscriptions to the inner dictionary so listeners receive its notifications directly.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Common.Extension;
using System;

namespace Common.Collection
{
    public partial class ReadOnlyObservableDictionary<TKey, TValue> : ReadOnlyDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private readonly ObservableDictionary<TKey, TValue> _dictionary;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _dictionary.PropertyChanged += value;
            }
            remove
            {
                _dictionary.PropertyChanged -= value;
            }
        }

        public ReadOnlyObservableDictionary(ObservableDictionary<TKey, TValue> dictionary)
            : base(dictionary)
        {
            _dictionary = dictionary;
        }
    }

    public class DisposableReadOnlyObservableDictionary<TKey, TValue> : ReadOnlyObservableDictionary<TKey, TValue>, IDisposable
        where TValue : IDisposable
    {
        /// <summary>
        /// The same instance the base view wraps, so the values disposed here are the ones readers
        /// see.
        /// </summary>
        private readonly ObservableDictionary<TKey, TValue> _items;

        private readonly IDisposable _extraDisposable;

        private bool _disposedValue;

        public DisposableReadOnlyObservableDictionary(ObservableDictionary<TKey, TValue> dict, IDisposable extraDisposable = null) :
            base(dict)
        {
            dict.AssertNotNull(nameof(dict));
            _items = dict;
            _extraDisposable = extraDisposable;
        }

        /// <summary>
        /// The finalizer skips this path and does not reach other objects, which may already be
        /// finalized or still in use.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Disposal releases the extra resource, then each value in the shared inner
                    // dictionary, then clears that dictionary so the view is empty afterwards; the
                    // flag makes repeated Dispose calls do nothing.
                    _extraDisposable?.Dispose();
                    foreach (var item in _items)
                    {
                        item.Value.Dispose();
                    }

                    _items.Clear();
                }
                _disposedValue = true;
            }
        }

        ~DisposableReadOnlyObservableDictionary()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
