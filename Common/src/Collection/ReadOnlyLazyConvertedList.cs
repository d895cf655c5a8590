/*
 * Presents a source list as a read-only list of converted items, running the conversion only when
 * an item is first read and keeping the result in a per-index cache. The indexer and the
 * enumerator share that one cache array, so an item converted by either is reused by both.
 * Disposing the list disposes the cached items that were converted, when the item type is
 * disposable and the owning flag allows it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Common.Collection
{
    public class ReadOnlyLazyConvertedList<TFrom, TTo> : IReadOnlyList<TTo>, IDisposable
    {
        private readonly IReadOnlyList<TFrom> _source;
        private readonly TTo[] _cache;
        private readonly Func<TFrom, TTo> _conversion;
        private readonly bool _disposesConvetedItems;
        private bool _disposedValue;


        public ReadOnlyLazyConvertedList(IReadOnlyList<TFrom> source, Func<TFrom, TTo> conversion, bool disposesConvetedItem = true)
        {
            _source = source;
            _conversion = conversion;
            _disposesConvetedItems = disposesConvetedItem;
            // The cache length is fixed to the source's count at construction, while Count keeps
            // reading the source.
            _cache = new TTo[source.Count];
        }

        public TTo this[int index]
        {
            get
            {
                TTo valueInCache = _cache[index];

                // A null slot marks a reference-type item as not yet converted, so a conversion
                // that returns null is run again on every read of that index.
                if (valueInCache != null)
                    return valueInCache;

                TTo value = _conversion(_source[index]);
                _cache[index] = value;
                return value;
            }
        }

        public int Count => _source.Count;



        public IEnumerator<TTo> GetEnumerator()
        {
            return new Enumerator(_source, _conversion, _cache);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                // Only an explicit Dispose call disposes items, never the finalizer; slots that
                // were never read are still null and are skipped by the null-conditional call.
                if (disposing && _disposesConvetedItems && typeof(IDisposable).IsAssignableFrom(typeof(TTo)))
                {
                    foreach(IDisposable disposable in _cache.Cast<IDisposable>())
                    {
                        disposable?.Dispose();
                    }
                }
                // Set on the finalizer path as well, so any later call returns without doing
                // anything.
                _disposedValue = true;
            }
        }

        ~ReadOnlyLazyConvertedList()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Walks indices over the source and fills the list's own cache array, which it receives by
        /// reference.
        /// </summary>
        private class Enumerator : IEnumerator<TTo>
        {
            private readonly IReadOnlyList<TFrom> _source;
            private readonly Func<TFrom, TTo> _conversion;
            private readonly TTo[] _cache;
            private int _position = -1;

            public Enumerator(IReadOnlyList<TFrom> source, Func<TFrom, TTo> conversion, TTo[] cache)
            {
                _source = source;
                _conversion = conversion;
                _cache = cache;
            }

            public TTo Current
            {
                get
                {
                    // Reading Current before the first MoveNext uses index -1 and throws.
                    TTo valueInCache = _cache[_position];

                    if (valueInCache != null)
                        return valueInCache;

                    TTo value = _conversion(_source[_position]);
                    _cache[_position] = value;
                    return value;
                }
            }

            object IEnumerator.Current => Current;

            public void Dispose()
            {
                
            }

            public bool MoveNext()
            {
                _position++;
                // The source count is read on each step, so the walk follows the live source
                // length.
                return _position < _source.Count;
            }

            public void Reset()
            {
                _position = -1;
            }
        }
    }
}
