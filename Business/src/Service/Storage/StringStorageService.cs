/*
 * Stores string key/value pairs as RealmStorageValue records tagged with the data-type string for
 * StorageValueDataType.String. Records with other data types in the same table are ignored. Every
 * operation does its Realm work through the application context's realm service on its realm
 * thread and returns the result as a task. Lookups go through GetValueFromRealm, which treats each
 * key as unique within this data type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Context.Application;
using Common.Contract.Converter;
using Common.Contract.Storage;
using Common.Extension;
using Data.RealmDatabase.Model.Storage;
using Realms;

namespace Business.Service.Storage
{
    internal class StringStorageService : IStorageService<string, string>
    {
        private readonly IApplicationContextProvider _applicationContextProvider;
        private readonly IEnumConverter<StorageValueDataType> _storageValueDataTypeEnumConverter;

        private readonly string _dataTypeString;

        public StringStorageService(
            IApplicationContextProvider applicationContextProvider,
            IEnumConverter<StorageValueDataType> storageValueDataTypeEnumConverter)
        {
            applicationContextProvider.AssertNotNull(nameof(applicationContextProvider));
            storageValueDataTypeEnumConverter.AssertNotNull(nameof(storageValueDataTypeEnumConverter));

            _applicationContextProvider = applicationContextProvider;
            _storageValueDataTypeEnumConverter = storageValueDataTypeEnumConverter;

            // Converted once, so every query compares against the same stored tag.
            _dataTypeString = _storageValueDataTypeEnumConverter.ToString(StorageValueDataType.String);
        }

        public Task<IEnumerable<string>> GetKeys()
        {
            return ExecuteInApplicationRealm(realm =>
            {
                // Keys are collected into a list inside the callback, so the result no longer
                // depends on the Realm query once the callback returns.
                return realm.All<RealmStorageValue>().
                   Where(v => v.DataType == _dataTypeString).
                    Select(v => v.Key).
                    ToList().
                    AsEnumerable();
            });
        }

        public Task<bool> ContainsAsync(string key)
        {
            return ExecuteInApplicationRealm(realm => GetValueFromRealm(realm, key) != null);
        }

        public Task<bool> RemoveAsync(string key)
        {
            return ExecuteInApplicationRealm(realm =>
            {
                var record = GetValueFromRealm(realm, key);
                if (record == null)
                {
                    return false;
                }

                // Deletion happens inside a write transaction; a missing key returns false without
                // opening one.
                realm.Write(() =>
                {
                    realm.Remove(record);
                });

                return true;
            });
        }

        public Task RemoveStorageAsync()
        {
            // Throws as soon as it is called, rather than returning a faulted task.
            throw new System.Exception("Remove storage is not supported.");
        }

        public Task<string> RestoreAsync(string key)
        {
            return ExecuteInApplicationRealm(realm =>
            {
                var record = GetValueFromRealm(realm, key);

                // Returns null when no record has this key.
                return record?.Value;
            });
        }

        public Task<bool> SaveAsync(string key, string value)
        {
            return ExecuteInApplicationRealm(realm =>
            {
                // The lookup runs before the write, so a key with duplicate records throws here
                // before anything is changed.
                var existingRecord = GetValueFromRealm(realm, key);

                // Removing the old record and adding the new one share one transaction, so saving
                // replaces the key rather than duplicating it. The result is true once the write
                // returns.
                realm.Write(() =>
                {
                    if (existingRecord != null)
                    {
                        realm.Remove(existingRecord);
                    }

                    var newTempRecord = new RealmStorageValue
                    {
                        Key = key,
                        Value = value,
                        DataType = _dataTypeString
                    };

                    realm.Add(newTempRecord);
                });

                return true;
            });
        }

        private Task<TResult> ExecuteInApplicationRealm<TResult>(System.Func<Realms.Realm, TResult> func)
        {
            return _applicationContextProvider.GetApplicationContext()
                .RealmService
                .ExecuteInRealmThreadAsync(func);
        }

        /// <summary>
        /// Filters by data type and key, then enforces uniqueness: zero records gives null, one
        /// record is returned, and two or more throw.
        /// </summary>
        private RealmStorageValue GetValueFromRealm(Realms.Realm realm, string key)
        {
            var records = realm.All<RealmStorageValue>().
                  Where(v => v.DataType == _dataTypeString).
                  Where(v => v.Key == key).
                  ToList();

            var recordCount = records.Count();
            if (recordCount == 0)
            {
                return null;
            }
            else if (recordCount == 1)
            {
                return records.First();
            }
            else
            {
                throw new System.Exception("More than one records have the same key.");
            }
        }
    }
}
