/*
 * Gives a typed, string-keyed cache on top of Microsoft's in-memory cache and hides the library's
 * entry type behind a private adapter. Callers set expiration and eviction through that adapter.
 * Reads, factory-based creation and explicit sets all go to the one inner cache each instance
 * owns, and disposal releases it.
 */
using Common.Caching.Contract;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Common.Caching.Memory
{
    public class MemoryCache<T> : ICache<T>, IDisposable
    {
        private IMemoryCache _innerCache;

        /// <summary>
        /// A null argument falls back to default options.
        /// </summary>
        public MemoryCache(MemoryCacheOptions memoryCacheOptions = default)
        {
            memoryCacheOptions = memoryCacheOptions ?? new MemoryCacheOptions();
            _innerCache = new Microsoft.Extensions.Caching.Memory.MemoryCache(memoryCacheOptions);
        }

        public T GetOrCreate(string key, Func<ICacheEntry<T>, T> factory)
        {
            // The inner cache runs the factory only on a miss and stores the entry after the
            // factory returns, so settings made on the adapter apply to the stored entry.
            return _innerCache.GetOrCreate(key, entry => { 
                using(var adapter = new CacheEntryAdapter<T>(entry)) {
                    return factory(adapter);
                }
            });
        }

        public Task<T> GetOrCreateAsync(string key, Func<ICacheEntry<T>,Task<T>> factory)
        {
            // Disposing the adapter does nothing, so the factory's task can keep using it after
            // this lambda returns.
            return _innerCache.GetOrCreateAsync(key, entry => {
                using (var adapter = new CacheEntryAdapter<T>(entry))
                {
                    return factory(adapter);
                }
            });
        }

        public void Remove(string key)
        {
            _innerCache.Remove(key);
        }

        public T Set(string key, T value, Action<ICacheEntry<T>> cacheEntryCallback = null) {
            // The inner entry is added to the cache when it is disposed at the end of this block,
            // so the callback's settings take effect before it is stored.
            using(var entry = _innerCache.CreateEntry(key)) { 
                entry.Value = value;
                if (cacheEntryCallback != null)
                {
                    using (var cacheEntry = new CacheEntryAdapter<T>(entry))
                    {
                        cacheEntryCallback?.Invoke(cacheEntry);
                    }
                }
            }

            return value;
        }

        public bool TryGetValue(string key, out T value)
        {
            return _innerCache.TryGetValue(key, out value);
        }

        #region IDispose implementation

        private bool _disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // This runs only on an explicit Dispose; a finalizer pass only marks the
                    // instance disposed.
                    _innerCache?.Dispose();
                    _innerCache = null;
                }

                _disposedValue = true;
            }
        }

        ~MemoryCache()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion        

        private class CacheEntryAdapter<TItem> : ICacheEntry<TItem>, IDisposable
        {
            private readonly Microsoft.Extensions.Caching.Memory.ICacheEntry _cacheEntry;

            public CacheEntryAdapter(Microsoft.Extensions.Caching.Memory.ICacheEntry cacheEntry)
            {
                _cacheEntry = cacheEntry;
            }

            /// <summary>
            /// Keys set through this class are strings; any other key type reads as null.
            /// </summary>
            public string Key => _cacheEntry.Key as string;

            public TItem Value { get => (TItem)_cacheEntry.Value;
                set => _cacheEntry.Value = value;
            }

            public DateTimeOffset? AbsoluteExpiration {
                get => _cacheEntry.AbsoluteExpiration;
                set => _cacheEntry.AbsoluteExpiration = value;
            }

            public TimeSpan? SlidingExpiration
            {
                get => _cacheEntry.SlidingExpiration;
                set => _cacheEntry.SlidingExpiration = value;
            }

            public void SetEvictionCallback(Action<ICacheEntry<TItem>> evictionCallback)
            {
                // The library's key, value, reason and state arguments are dropped; the callback
                // gets this adapter, which still reads from the evicted entry.
                _cacheEntry.RegisterPostEvictionCallback((key, value, reason, state) => {
                    evictionCallback?.Invoke(this);
                });
            }

            /// <summary>
            /// There is nothing to release, so the using blocks around adapters neither commit nor
            /// change the inner entry.
            /// </summary>
            public void Dispose()
            {
            }
        }
    }
}
