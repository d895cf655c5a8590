/*
 * Defines async storage for either a single value or values by key. Save and remove report success
 * as a bool, and RemoveStorageAsync clears the whole store.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Common.Contract.Storage
{
    /// <summary>
    /// Stores a single value.
    /// </summary>
    public interface IStorageService<TValue>
    {
        Task<TValue> RestoreAsync();

        /// <summary>
        /// The bool tells whether the save worked.
        /// </summary>
        Task<bool> SaveAsync(TValue value);

        Task RemoveStorageAsync();
    }

    /// <summary>
    /// Stores values by key.
    /// </summary>
    public interface IStorageService<TKey, TValue>
    {
        Task<IEnumerable<TKey>> GetKeys();

        Task<bool> ContainsAsync(TKey key);

        Task<TValue> RestoreAsync(TKey key);

        /// <summary>
        /// The bool tells whether the keyed save worked.
        /// </summary>
        Task<bool> SaveAsync(TKey key, TValue value);

        Task<bool> RemoveAsync(TKey key);

        Task RemoveStorageAsync();
    }
}
