/*
 * Keeps string preferences for the current project in its metadata Realm database, where they are
 * RealmStorageValue records tagged with the String data type. Every method resolves the project
 * context on each call and passes a lambda to ExecuteInRealmThreadAsync; the lambda's return value
 * becomes the task's result. Each lookup matches on both key and data type, so records of other
 * data types that share a key are never read, changed or removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Context.Project;
using Business.Extension.Context;
using Business.Service.Storage;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Storage;

namespace Business.Service.Project
{
    internal class ProjectPreferenceStorageService : Business.Contract.Service.Project.IProjectPreferenceStorageService, Common.Contract.Storage.IStorageService<string, string>
    {
        /// <summary>
        /// Together with the provider, decides which project's database each call uses, so the
        /// project that is active when a call is made determines where data goes.
        /// </summary>
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        /// <summary>
        /// Turns StorageValueDataType.String into the stored text tag that every query filters on
        /// and that new records are given.
        /// </summary>
        private readonly IEnumConverter<StorageValueDataType> _storageValueDataTypeEnumConverter;

        public ProjectPreferenceStorageService(
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IEnumConverter<StorageValueDataType> storageValueDataTypeEnumConverter)
        {
            // Checks all three dependencies before any of them is stored.
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            storageValueDataTypeEnumConverter.AssertNotNull(nameof(storageValueDataTypeEnumConverter));

            this._businessContextManager = businessContextManager;
            this._projectContextProvider = projectContextProvider;
            this._storageValueDataTypeEnumConverter = storageValueDataTypeEnumConverter;
        }

        #region IStorageService<string,string> Members

        public Task<bool> ContainsAsync(string key)
        {
            return this._projectContextProvider
                .GetProjectContext(this._businessContextManager)
                .ProjectMetaDataRealmService.ExecuteInRealmThreadAsync(
                    realm =>
                    {
                        // The tag is rebuilt on every call, which keeps each lambda free of extra
                        // shared state.
                        string stringStorageValueDataType = this._storageValueDataTypeEnumConverter.ToString(StorageValueDataType.String);

                        // A key stored only under another data type, for example the same key
                        // saved as a number, is not found here, so the result is false.
                        RealmStorageValue record = realm.All<RealmStorageValue>().Where(v => v.Key == key)
                            .Where(v => v.DataType == stringStorageValueDataType)
                            .FirstOrDefault();

                        return (record != null);
                    });
        }

        public Task<IEnumerable<string>> GetKeys()
        {
            return this._projectContextProvider
                .GetProjectContext(this._businessContextManager)
                .ProjectMetaDataRealmService.ExecuteInRealmThreadAsync(
                    realm =>
                    {
                        string stringStorageValueDataType = this._storageValueDataTypeEnumConverter.ToString(StorageValueDataType.String);

                        // The first ToList loads the matching records so that Select runs in
                        // memory rather than in the Realm query. The second ToList leaves the
                        // caller a list of plain strings instead of a lazy sequence over Realm
                        // objects.
                        IEnumerable<string> keys = realm.All<RealmStorageValue>()
                            .Where(v => v.DataType == stringStorageValueDataType)
                            .ToList()
                            .Select(v => v.Key)
                            .ToList();

                        return keys;
                    });
        }

        public Task<bool> RemoveAsync(string key)
        {
            return this._projectContextProvider
                .GetProjectContext(this._businessContextManager)
                .ProjectMetaDataRealmService.ExecuteInRealmThreadAsync(
                    realm =>
                    {
                        string stringStorageValueDataType = this._storageValueDataTypeEnumConverter.ToString(StorageValueDataType.String);

                        // The same key and type filter as ContainsAsync, so a missing key and a
                        // key stored under another data type both lead to false.
                        RealmStorageValue record = realm.All<RealmStorageValue>().Where(v => v.Key == key)
                            .Where(v => v.DataType == stringStorageValueDataType)
                            .FirstOrDefault();

                        if (record == null)
                        {
                            return false;
                        }

                        // Removal must happen inside a write transaction, so the record is only
                        // deleted in Realm.Write.
                        realm.Write(() => { realm.Remove(record); });

                        return true;
                    });
        }

        public Task RemoveStorageAsync()
        {
            return this._projectContextProvider
                .GetProjectContext(this._businessContextManager)
                .ProjectMetaDataRealmService.ExecuteInRealmThreadAsync(
                    realm =>
                    {
                        string stringStorageValueDataType = this._storageValueDataTypeEnumConverter.ToString(StorageValueDataType.String);

                        // The matching records are collected before the transaction starts. When
                        // there are none, the write runs with nothing to remove and the task still
                        // completes normally.
                        List<RealmStorageValue> records = realm.All<RealmStorageValue>()
                            .Where(v => v.DataType == stringStorageValueDataType)
                            .ToList();

                        realm.Write(() =>
                        {
                            // Only String-tagged records are deleted; values of other data types
                            // in the same database are kept.
                            foreach (RealmStorageValue record in records)
                            {
                                realm.Remove(record);
                            }
                        });
                    });
        }

        public Task<string> RestoreAsync(string key)
        {
            return this._projectContextProvider
                .GetProjectContext(this._businessContextManager)
                .ProjectMetaDataRealmService.ExecuteInRealmThreadAsync(
                    realm =>
                    {
                        string stringStorageValueDataType = this._storageValueDataTypeEnumConverter.ToString(StorageValueDataType.String);

                        RealmStorageValue record = realm.All<RealmStorageValue>().Where(v => v.Key == key)
                            .Where(v => v.DataType == stringStorageValueDataType)
                            .FirstOrDefault();

                        // A missing record gives a null string rather than an exception, so
                        // callers cannot tell an absent key from a stored null value.
                        string value = record?.Value;

                        return value;
                    });
        }

        public Task<bool> SaveAsync(string key, string value)
        {
            return this._projectContextProvider
                .GetProjectContext(this._businessContextManager)
                .ProjectMetaDataRealmService.ExecuteInRealmThreadAsync(
                    realm =>
                    {
                        // The lookup and the change happen inside one write transaction, so
                        // finding a record and then updating or creating it is a single step.
                        realm.Write(() =>
                        {
                            string stringStorageValueDataType = this._storageValueDataTypeEnumConverter.ToString(StorageValueDataType.String);

                            RealmStorageValue record = realm.All<RealmStorageValue>().Where(v => v.Key == key)
                                .Where(v => v.DataType == stringStorageValueDataType)
                                .FirstOrDefault();

                            if (record != null)
                            {
                                // An existing record is changed in place. Because it is a live
                                // Realm object, committing the transaction persists the change
                                // without calling Add.
                                record.Value = value;
                            }
                            else
                            {
                                record = new RealmStorageValue
                                {
                                    Key = key,
                                    DataType = stringStorageValueDataType,
                                    Value = value
                                };

                                // The true argument asks Realm to update an object that has the
                                // same primary key instead of failing on a duplicate.
                                realm.Add(record, true);
                            }
                        });

                        // Returns true whenever the transaction completes; there is no path that
                        // returns false.
                        return true;
                    });
        }

        #endregion
    }
}
