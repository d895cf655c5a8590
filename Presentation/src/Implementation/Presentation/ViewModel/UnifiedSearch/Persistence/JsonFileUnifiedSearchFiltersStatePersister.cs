/*
 * Stores named snapshots of unified search filter states in one encrypted JSON file. On the first
 * call to any public member the whole id-to-states map is read into memory. After every change the
 * whole map is written back, and FilterIds mirrors the map's keys as an observable collection.
 * Persisting collects each filter's id, enabled flag and value through the collector; restoring
 * matches saved states to view models by id and hands values to the restorer. A one-slot semaphore
 * guards loading, map changes and file writes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Service.ContentEncryption;
using Common.Contract.Converter;
using Common.Extension;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Presentation.Contract.Helper;
using Presentation.ViewModel.UnifiedSearch.Filter;
using Presentation.ViewModel.UnifiedSearch.Persistence;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.Persistence
{
    public class JsonFileUnifiedSearchFiltersStatePersister : IUnifiedSearchFiltersStatePersister
    {
        /// <summary>
        /// Yields the directory part of the file path; it is invoked at most once, when
        /// _lazyFilePath is first read.
        /// </summary>
        private readonly Func<string> _filePathFactory;
        private readonly IFileStorageHelper _fileStorageHelper;
        private readonly IContentEncryptionService _contentEncryptionService;
        private readonly IFilterViewModelValueCollector _filterViewModelValueCollector;
        private readonly IFilterViewModelValueRestorer _filterViewModelValueRestorer;
        private readonly string _filename;

        private readonly Lazy<string> _lazyFilePath;
        private readonly ObservableCollection<string> _filtersId;
        private readonly ReadOnlyObservableCollection<string> _readonlyFiltersId;
        /// <summary>
        /// Null until InitAsync finishes; IsInitialized is simply a null test on this field.
        /// </summary>
        private IDictionary<string, JsonUnifiedSearchFiltersStates> _filtersStateMap;
        /// <summary>
        /// Initial and maximum count of one, so only one holder at a time; InitAsync takes it too.
        /// </summary>
        private readonly SemaphoreSlim _mapLock;

        public JsonFileUnifiedSearchFiltersStatePersister(Func<string> filePathFactory,
            IFileStorageHelper fileStorageHelper,
            IContentEncryptionService contentEncryptionService,
            IFilterViewModelValueCollector filterViewModelValueCollector,
            IFilterViewModelValueRestorer filterViewModelValueRestorer,
            string filename = "unifiedSearchFilters.json")
        {
            filePathFactory.AssertNotNull(nameof(filePathFactory));
            fileStorageHelper.AssertNotNull(nameof(fileStorageHelper));
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));
            filterViewModelValueCollector.AssertNotNull(nameof(filterViewModelValueCollector));
            filterViewModelValueRestorer.AssertNotNull(nameof(filterViewModelValueRestorer));
            filename.AssertNotNull(nameof(filename));
            _filePathFactory = filePathFactory;
            _fileStorageHelper = fileStorageHelper;
            _contentEncryptionService = contentEncryptionService;
            _filterViewModelValueCollector = filterViewModelValueCollector;
            _filterViewModelValueRestorer = filterViewModelValueRestorer;
            _filename = filename;
            _lazyFilePath = new Lazy<string>(() => Path.Combine(_filePathFactory.Invoke(), _filename));
            _filtersId = new ObservableCollection<string>();
            _readonlyFiltersId = new ReadOnlyObservableCollection<string>(_filtersId);
            _mapLock = new SemaphoreSlim(1, 1);
        }

        public ReadOnlyObservableCollection<string> FilterIds
        {
            get
            {
                if (!IsInitialized)
                {
                    // Blocks the calling thread until the file has been read and decrypted,
                    // because a property getter cannot await.
                    InitAsync().GetAwaiter().GetResult();
                }

                return _readonlyFiltersId;
            }
        }

        private bool IsInitialized => _filtersStateMap != null;

        public async Task RestoreFiltersStateAsync(string id,
            IEnumerable<FilterViewModel> filterViewModels)
        {
            if (!IsInitialized)
            {
                await InitAsync();
            }

            // Reads the map without taking _mapLock and throws a plain Exception when no snapshot
            // is stored under the id.
            if (!_filtersStateMap.TryGetValue(id, out var filtersStates))
            {
                throw new Exception("Id not found");
            }

            RestoreStates(filterViewModels, filtersStates);
        }

        public async Task PersistFiltersStateAsync(string id,
            IEnumerable<FilterViewModel> filterViewModels)
        {
            if (!IsInitialized)
            {
                await InitAsync();
            }

            // View model values are collected before the lock is taken, so only the map update and
            // file write are serialized.
            var unifiedSearchFilters = CollectStates(filterViewModels);

            try
            {
                await _mapLock.WaitAsync();
                // Removing first lets Add overwrite an existing snapshot instead of throwing on
                // the duplicate key.
                if (_filtersStateMap.ContainsKey(id))
                {
                    _filtersStateMap.Remove(id);
                }

                _filtersStateMap.Add(id, unifiedSearchFilters);

                // The file is written before FilterIds changes; if writing throws, the map already
                // holds the new entry but FilterIds does not list a new id.
                await WriteToJsonFileAsync();

                // On an overwrite the id is already listed, so this check keeps FilterIds free of
                // duplicates.
                if (!_filtersId.Contains(id))
                {
                    _filtersId.Add(id);
                }
            }
            finally
            {
                _mapLock.Release();
            }
        }

        public async Task DeleteAsync(string id)
        {
            if (!IsInitialized)
            {
                await InitAsync();
            }

            try
            {
                await _mapLock.WaitAsync();
                if (_filtersStateMap.ContainsKey(id))
                {
                    _filtersStateMap.Remove(id);
                }

                // Runs even when the id was absent, so deleting an unknown id only rewrites the
                // unchanged map.
                await WriteToJsonFileAsync();

                if (_filtersId.Contains(id))
                {
                    _filtersId.Remove(id);
                }
            }
            finally
            {
                _mapLock.Release();
            }
        }

        public async Task RenameAsync(string id, string newId)
        {
            if (!IsInitialized)
            {
                await InitAsync();
            }

            try
            {
                await _mapLock.WaitAsync();
                // Both checks run while the lock is held; the exceptions leave through the finally
                // block, so the semaphore is still released.
                if (!_filtersStateMap.ContainsKey(id))
                {
                    throw new Exception($"Id {id} doesn't exists");
                }

                if (_filtersStateMap.ContainsKey(newId))
                {
                    throw new Exception($"Id {newId} already exists");
                }

                var jsonUnifiedSearchFiltersStates = _filtersStateMap[id];

                _filtersStateMap.Remove(id);
                _filtersStateMap.Add(newId, jsonUnifiedSearchFiltersStates);

                await WriteToJsonFileAsync();

                // Remove then Add moves the renamed entry to the end of FilterIds rather than
                // keeping its position.
                _filtersId.Remove(id);
                _filtersId.Add(newId);
            }
            finally
            {
                _mapLock.Release();
            }
        }

        /// <summary>
        /// Ids are copied into _filtersId before the map is assigned, so IsInitialized turns true
        /// only once FilterIds is filled. If reading throws, the map stays null and the next call
        /// tries again.
        /// </summary>
        private async Task InitAsync()
        {
            try
            {
                await _mapLock.WaitAsync();
                var filtersStateMap = await ReadFromJsonFileAsync();
                foreach (var id in filtersStateMap.Keys)
                {
                    _filtersId.Add(id);
                }

                _filtersStateMap = filtersStateMap;
            }
            finally
            {
                _mapLock.Release();
            }
        }

        /// <summary>
        /// Produces one state per view model, in enumeration order; an empty sequence gives an
        /// empty FiltersStates list.
        /// </summary>
        private JsonUnifiedSearchFiltersStates CollectStates(IEnumerable<FilterViewModel> filterViewModels)
        {
            var filtersStates = new JsonUnifiedSearchFiltersStates();

            foreach (var filterViewModel in filterViewModels)
            {
                var filtersState = new UnifiedSearchFilterState
                {
                    Id = filterViewModel.Id,
                    IsEnabled = filterViewModel.IsEnabled,
                    Value = _filterViewModelValueCollector.CollectValue(filterViewModel)
                };

                filtersStates.FiltersStates.Add(filtersState);
            }

            return filtersStates;
        }

        private void RestoreStates(IEnumerable<FilterViewModel> filterViewModels, JsonUnifiedSearchFiltersStates jsonUnifiedSearchFilters)
        {
            // ToDictionary throws on duplicate ids on either side. View models with no saved state
            // keep their current values, and saved states with no matching view model are ignored.
            var filterViewModelMap = filterViewModels.ToDictionary(vm => vm.Id);
            var filtersStateMap = jsonUnifiedSearchFilters.FiltersStates.ToDictionary(s => s.Id);

            foreach (var filterViewModelKeyId in filterViewModelMap.Keys)
            {
                var filterViewModel = filterViewModelMap[filterViewModelKeyId];
                if (filtersStateMap.TryGetValue(filterViewModelKeyId, out var filterState))
                {
                    filterViewModel.IsEnabled = filterState.IsEnabled;
                    
                    // Because Value is typed object, Json.NET hands back composite values as
                    // JObject or JArray; they are converted here before reaching the restorer,
                    // while primitive values pass through unchanged.
                    object value = filterState.Value;
                    if (value is JObject jObject)
                    {
                        value = jObject.ToDictionary();
                    }
                    else if (value is JArray jArray)
                    {
                        value = jArray.ToArray();
                    }
                    
                    _filterViewModelValueRestorer.RestoreValue(filterViewModel, value);
                }
            }
        }

        private Task WriteToJsonFileAsync()
        {
            // The first access here or in ReadFromJsonFileAsync invokes the path factory.
            var filePath = _lazyFilePath.Value;
            _fileStorageHelper.EnsureFileDirectoryPathExist(filePath);
            // File.Create truncates any existing file, so every write replaces the whole stored
            // map.
            using (var fileStream = File.Create(filePath))
            {
                // The encryption stream is awaited with .Result, so the method runs synchronously
                // and returns an already completed task.
                using (var stream = _contentEncryptionService.CreateEncryptionInputStreamAsync(fileStream, false).Result)
                {
                    using (var streamWriter = new StreamWriter(stream))
                    {
                        var jsonSerializer = new JsonSerializer();
                        // Dictionary keys become JSON property names; the JsonProperty attributes
                        // below fix the names of the nested fields.
                        jsonSerializer.Serialize(streamWriter, _filtersStateMap);
                    }
                }
            }

            return Task.CompletedTask;
        }

        private Task<IDictionary<string, JsonUnifiedSearchFiltersStates>> ReadFromJsonFileAsync()
        {
            var filePath = _lazyFilePath.Value;
            // A missing file yields an empty map, so a first run starts with no ids instead of
            // failing.
            if (!File.Exists(filePath))
            {
                return Task.FromResult<IDictionary<string, JsonUnifiedSearchFiltersStates>>(
                    new Dictionary<string, JsonUnifiedSearchFiltersStates>());
            }

            // Decrypts with the same flag the write path passes, then deserializes the whole map
            // in one call.
            using (var fileStream = File.Open(filePath, FileMode.Open))
            {
                using (var stream = _contentEncryptionService.CreateDecryptionOutputStreamAsync(fileStream, false).Result)
                {
                    using (var streamReader = new StreamReader(stream))
                    {
                        var jsonSerializer = new JsonSerializer();
                        return Task.FromResult((IDictionary<string, JsonUnifiedSearchFiltersStates>)jsonSerializer.Deserialize(
                            streamReader,
                            typeof(IDictionary<string, JsonUnifiedSearchFiltersStates>)));
                    }
                }
            }
        }

        /// <summary>
        /// Changing the JsonProperty strings here changes the stored format, and files saved
        /// earlier would no longer map onto these properties.
        /// </summary>
        private class JsonUnifiedSearchFiltersStates
        {
            [JsonProperty("filtersStates")]
            public List<UnifiedSearchFilterState> FiltersStates { get; set; } = new List<UnifiedSearchFilterState>();
        }

        private class UnifiedSearchFilterState
        {
            [JsonProperty("id")]
            public string Id { get; set; }

            [JsonProperty("isEnabled")]
            public bool IsEnabled { get; set; }

            // Declaring value as dynamic breaks the deserialization of collections
            // Those are deserialized as JArray instead
            [JsonProperty("value")]
            public object Value { get; set; }
        }
    }
}
