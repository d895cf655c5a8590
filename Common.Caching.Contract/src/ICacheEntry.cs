using System;

namespace Common.Caching.Contract
{
    /// <summary>
    /// One entry of an <see cref="ICache{T}"/>, with the expiry that applies to it.
    /// </summary>
    public interface ICacheEntry<T>
    {
        string Key { get; }

        T Value { get; set; }

        DateTimeOffset? AbsoluteExpiration { get; set; }

        TimeSpan? SlidingExpiration { get; set; }

        /// <summary>
        /// The callback receives this entry when the cache evicts it.
        /// </summary>
        void SetEvictionCallback(Action<ICacheEntry<T>> evictionCallback);
    }
}
