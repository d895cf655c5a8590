using Common.Contract.Storage;
using Common.Extension;
using System;
using System.Threading.Tasks;

namespace Common.Storage
{
    /// <summary>
    /// This adapter can convert the value type from the adapter while
    /// the storage runs on type <see cref="TValue"/>.
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    /// <typeparam name="TAdaptedValue"></typeparam>
    /// <seealso cref="Common.Contract.Storage.IStorageService{TValue}" />
    public class StorageServiceAdapter<TKey, TValue, TAdaptedValue> : IStorageService<TAdaptedValue>
    {
        /// <summary>
        /// Binds one fixed key, so callers read and write a single entry through their own value
        /// type.
        /// </summary>
        private readonly IStorageService<TKey, TValue> _storageService;
        private readonly TKey _storageKey;
        private readonly Func<TValue, TAdaptedValue> _valueConversion;
        private readonly Func<TAdaptedValue, TValue> _storageValueConversion;

        public StorageServiceAdapter(
            IStorageService<TKey, TValue> storageService, 
            TKey storageKey, 
            Func<TValue, TAdaptedValue> valueConversion,
            Func<TAdaptedValue, TValue> storageValueConversion)
        {
            // The service and both conversions must be non-null; storageKey is not checked and is
            // passed on as given.
            storageService.AssertNotNull(nameof(storageService));
            valueConversion.AssertNotNull(nameof(valueConversion));
            storageValueConversion.AssertNotNull(nameof(storageValueConversion));
            _storageService = storageService;
            _storageKey = storageKey;
            _valueConversion = valueConversion;
            _storageValueConversion = storageValueConversion;
        }

        /// <summary>
        /// This is a wrapper of the <see cref="IStorageService.RestoreAsync"/> function.
        /// The result of the <see cref="IStorageService.RestoreAsync"/> call is then converted
        /// by the <see cref="_valueConversion"/> function.
        /// </summary>
        /// <returns></returns>
        public async Task<TAdaptedValue> RestoreAsync()
        {
            var result = await _storageService.RestoreAsync(_storageKey);
            
            // Whatever the storage returns, including any default or null, goes through the
            // conversion, which must handle it.
            return _valueConversion(result);
        }

        /// <summary>
        /// This is a wrapper of the <see cref="IStorageService.SaveAsync(string, T)"/> function.
        /// The <see cref="value"/> is then converted by the <see cref="_storageValueConversion"/> function
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public Task<bool> SaveAsync(TAdaptedValue value)
        {
            // The conversion runs before the save, so if it throws, nothing is written.
            var preparedValue = _storageValueConversion(value);

            return _storageService.SaveAsync(_storageKey, preparedValue);
        }

        public Task RemoveStorageAsync()
        {
            // Removes the whole entry under the bound key.
            return _storageService.RemoveAsync(_storageKey);
        }
    }

    /// <summary>
    /// Sets default value conversion
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    /// <seealso cref="Common.Storage.StorageServiceAdapter{TKey, TValue, TValue}" />
    public class StorageServiceAdapter<TKey, TValue> : StorageServiceAdapter<TKey, TValue, TValue>
    {
        /// <summary>
        /// Identity conversions: an adapter over string values reads and writes the same strings
        /// unchanged.
        /// </summary>
        public StorageServiceAdapter(IStorageService<TKey, TValue> storageService, TKey storageKey) 
            : base(storageService, storageKey, v => v, v => v)
        {
        }
    }
}
