/*
 * Stores a permission rule set, keyed by team id, as encrypted JSON at a path resolved on each
 * access, and reads it back. Saving maps the rules into private JSON-attributed types, writes them
 * through an encryption stream into a temporary file and then moves that file over the target.
 * Restoring decrypts the file, reads a dictionary of team id to rule arrays and wraps it in
 * private Team and PermissionRuleSet objects. A single-permit semaphore makes restore, save and
 * remove on one instance run one at a time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Service.ContentEncryption;
using Common.Contract.Storage;
using Common.Extension;
using Data.RestApi.Contract.Service.Permission;
using ICSharpCode.SharpZipLib.Zip;
using JetBrains.Annotations;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using Newtonsoft.Json;

namespace Business.Service.Permission
{
    public class PermissionRuleSetJsonStorageService : IStorageService<Data.RestApi.Contract.Service.Permission.IPermissionRuleSet>
    {
        private readonly IContentEncryptionService _contentEncryptionService;
        /// <summary>
        /// Called each time JsonFilePath is read, so the target file can change between operations
        /// without rebuilding the service.
        /// </summary>
        private readonly System.Func<string> _filePathProvider;
        /// <summary>
        /// Created with one permit; restore, save and remove all hold it for their whole file
        /// access.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _semaphore;

        public PermissionRuleSetJsonStorageService(
            [NotNull] IContentEncryptionService contentEncryptionService,
            [NotNull] System.Func<string> filePathProvider
        )
        {
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));
            filePathProvider.AssertNotNull(nameof(filePathProvider));

            _contentEncryptionService = contentEncryptionService;
            _filePathProvider = filePathProvider;
            _semaphore        = new System.Threading.SemaphoreSlim(1);
        }

        public string JsonFilePath => _filePathProvider();

        #region IStorageService<IPermissionRuleSet> Members

        /// <summary>
        /// File.Open with FileMode.Open throws when the file does not exist, so restoring before
        /// any save gives a faulted task.
        /// </summary>
        public Task<Data.RestApi.Contract.Service.Permission.IPermissionRuleSet> RestoreAsync() => Task.Run(async () =>
        {
            try
            {
                await _semaphore.WaitAsync();

                using (var fs = File.Open(JsonFilePath, FileMode.Open))
                using (var inputStream  = await _contentEncryptionService.CreateDecryptionOutputStreamAsync(fs))
                using (var reader = new StreamReader(inputStream))
                {
                    // The expected JSON is an object whose property names are team ids and whose
                    // values are arrays of rules, for example
                    // {"t1":[{"id":"r1","effect":"…","permissionConditions":[],"permissionOptions":[]}]}.
                    var jsonRules = (IDictionary<string, IEnumerable<JsonPermissionRule>>) new JsonSerializer().Deserialize(reader, typeof(IDictionary<string, IEnumerable<JsonPermissionRule>>));

                    return (Data.RestApi.Contract.Service.Permission.IPermissionRuleSet) new PermissionRuleSet
                    {
                        // Keys are new Team objects, which do not override equality, so looking a
                        // team up needs these exact key instances rather than another ITeam with
                        // the same Id.
                        Rules = jsonRules.ToDictionary(
                            kvp => (ITeam)new Team { Id = kvp.Key },
                            kvp => kvp.Value.Cast<IPermissionRule>()
                    )};
                }
            }
            finally
            {
                _semaphore.Release();
            }
        });

        /// <summary>
        /// The argument is checked on the caller's thread before any work is queued.
        /// </summary>
        public Task<bool> SaveAsync(Data.RestApi.Contract.Service.Permission.IPermissionRuleSet value)
        {
            value.AssertNotNull(nameof(value));

            return Task.Run(async () =>
            {
                try
                {
                    await _semaphore.WaitAsync();

                    var outputFilePath = JsonFilePath;

                    // Creates the parent directory if needed so the later move into it can succeed
                    // on first save.
                    Directory.CreateDirectory(Path.GetDirectoryName(outputFilePath));

                    // GetTempFileName creates an empty file in the system temp folder; writing
                    // there first means the target file is only replaced after serialization has
                    // fully succeeded.
                    var tmpFile    = Path.GetTempFileName();

                    // Team ids become JSON keys, so two teams with the same Id make ToDictionary
                    // throw; the rule selections are lazy and are evaluated during Serialize.
                    var jsonStruct = value.Rules.ToDictionary(
                        kvp => kvp.Key.Id,
                        kvp => kvp.Value.Select(JsonPermissionRule.FromAbstraction)
                    );

                    // The using blocks dispose writer, encryption stream and file in that order,
                    // flushing all encrypted bytes into the temp file before it is moved.
                    using (var fs = File.Open(tmpFile, FileMode.OpenOrCreate))
                    using (var gzipOutputStream = await _contentEncryptionService.CreateEncryptionInputStreamAsync(fs))
                    using (var writer           = new StreamWriter(gzipOutputStream))
                    {
                        new JsonSerializer().Serialize(writer, jsonStruct);
                    }

                    // File.Move throws when the destination already exists, so the old file is
                    // deleted first.
                    if (File.Exists(outputFilePath))
                    {
                        File.Delete(outputFilePath);
                    }

                    File.Move(tmpFile, outputFilePath);


                    // Success is reported as true; failures surface as a faulted task, not as
                    // false.
                    return true;
                }
                finally
                {
                    _semaphore.Release();
                }
            });
        }

        /// <summary>
        /// Removing a file that is not there does nothing and completes normally.
        /// </summary>
        public Task RemoveStorageAsync() => Task.Run(async () =>
        {
            try
            {
                await _semaphore.WaitAsync();

                if (File.Exists(JsonFilePath))
                {
                    File.Delete(JsonFilePath);
                }
            }
            finally
            {
                _semaphore.Release();
            }
        });

        #endregion
        
        #region Nested Types

        private class PermissionRuleSet : Data.RestApi.Contract.Service.Permission.IPermissionRuleSet
        {
            public IDictionary<ITeam, IEnumerable<IPermissionRule>> Rules { get; set; }
        }

        private class Team : ITeam
        {
            public string Id { get; set; }
        }
        
        /// <summary>
        /// Serialized form of one rule; the JsonProperty names define the file format, so renaming
        /// them makes existing files unreadable.
        /// </summary>
        private class JsonPermissionRule : IPermissionRule
        {
            /// <summary>
            /// Conditions and Options are copied into lists at once, so the saved rule does not
            /// depend on the source rule's enumerables later; both must be non-null.
            /// </summary>
            public static JsonPermissionRule FromAbstraction(IPermissionRule permissionRule)
            {
                permissionRule.AssertNotNull(nameof(permissionRule));

                return new JsonPermissionRule
                {
                    Id = permissionRule.Id,
                    Effect = permissionRule.Effect,
                    Action = permissionRule.Action,
                    Resource  = permissionRule.Resource,
                    JsonConditions = permissionRule.Conditions.Select(JsonCondition.FromAbstraction).ToList(),
                    JsonOptions = permissionRule.Options.Select(JsonOption.FromAbstraction).ToList()
                };
            }
            
            [JsonProperty("id")]
            public string Id { get; set; }

            [JsonProperty("effect")]
            public string Effect { get; set; }

            [JsonProperty("action")]
            public string Action { get; set; }
            
            [JsonProperty("resource")]
            public string Resource { get; set; }

            [JsonProperty("permissionConditions")]
            public List<JsonCondition> JsonConditions { get; set; }

            [JsonProperty("permissionOptions")]
            public List<JsonOption> JsonOptions { get; set; }

            /// <summary>
            /// Derived from JsonConditions, so a rule read from JSON without a
            /// "permissionConditions" array has no list here and enumerating Conditions fails.
            /// </summary>
            [JsonIgnore]
            public IEnumerable<ICondition> Conditions => JsonConditions.Cast<ICondition>();

            [JsonIgnore]
            public IEnumerable<IOption> Options => JsonOptions.Cast<IOption>();
        }

        /// <summary>
        /// Stores a condition as its type string plus the list of its values.
        /// </summary>
        private class JsonCondition : ICondition
        {
            public static JsonCondition FromAbstraction(ICondition condition)
            {
                condition.AssertNotNull(nameof(condition));

                return new JsonCondition
                {
                    Type = condition.Type,
                    JsonValue = condition.Value.ToList()
                };
            }

            [JsonProperty("type")]
            public string Type { get; set; }

            [JsonProperty("value")]
            public List<string> JsonValue { get; set; }

            [JsonIgnore]
            public IEnumerable<string> Value => JsonValue;
        }

        /// <summary>
        /// Has the same type-and-values shape as JsonCondition, kept as a separate type for
        /// IOption.
        /// </summary>
        private class JsonOption : IOption
        {
            public static JsonOption FromAbstraction(IOption option)
            {
                option.AssertNotNull(nameof(option));

                return new JsonOption
                {
                    Type = option.Type,
                    JsonValue = option.Value.ToList()
                };
            }

            [JsonProperty("type")]
            public string Type { get; set; }

            [JsonProperty("value")]
            public List<string> JsonValue { get; set; }

            [JsonIgnore]
            public IEnumerable<string> Value => JsonValue;
        }
        #endregion
    }
}
