using System;
using System.Threading.Tasks;

namespace Common.Caching.Contract
{
    /// <summary>
    /// Keeps values under string keys.
    /// </summary>
    public interface ICache<T>
    {
        /// <summary>
        /// Returns the value under the key, or the one the factory makes for its entry, which is
        /// then kept.
        /// </summary>
        T GetOrCreate(string key, Func<ICacheEntry<T>, T> factory);

        /// <summary>
        /// Like <see cref="GetOrCreate"/>, with a factory that runs asynchronously.
        /// </summary>
        Task<T> GetOrCreateAsync(string key, Func<ICacheEntry<T>, Task<T>> factory);

        void Remove(string key);

        /// <summary>
        /// Keeps the value under the key; the callback may set the entry's expiry before it is
        /// stored.
        /// </summary>
        T Set(string key, T value, Action<ICacheEntry<T>> cacheEntryCallback = null);

        bool TryGetValue(string key, out T value);
    }
}
