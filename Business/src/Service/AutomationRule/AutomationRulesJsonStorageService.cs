/*
 * Stores REST-layer automation rules as encrypted JSON in a single file and reads them back. The
 * nested Json types copy the interface values into concrete lists under JSON property names. A
 * restore deserializes into these types and returns them as interfaces. One semaphore serializes
 * restore, save and removal within this instance only, and the file path is asked from the
 * provider at each operation. A save writes to a temp file first and then moves it over the
 * target.
 */
using Business.Contract.Service.ContentEncryption;
using Common.Contract.Storage;
using Common.Extension;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Data.RestApi.Contract.Service.AutomationRule;
using System.Threading;

namespace Business.Service.AutomationRule
{
    public class AutomationRulesJsonStorageService : IStorageService<IEnumerable<IAutomationRule>>
    {
        private class JsonAutomationRule : IAutomationRule
        {
            /// <summary>
            /// Copies every sequence into a list, so the stored data is a snapshot of the source.
            /// Select and ToList throw if the source's Conditions, Options or Tags are null.
            /// </summary>
            public static JsonAutomationRule FromAbstraction(IAutomationRule automationRule)
            {
                automationRule.AssertNotNull(nameof(automationRule));

                return new JsonAutomationRule()
                {
                    Id = automationRule.Id,
                    Trigger = automationRule.Trigger,
                    Action = automationRule.Action,
                    JsonConditions = automationRule.Conditions.Select(JsonCondition.FromAbstraction).ToList(),
                    JsonOptions = automationRule.Options.Select(JsonOption.FromAbstraction).ToList(),
                    JsonTags = automationRule.Tags.ToList(),
                };
            }

            [JsonProperty("id")]
            public string Id { get; set; }
            [JsonProperty("trigger")]
            public string Trigger { get; set; }
            [JsonProperty("action")]
            public string Action { get; set; }

            [JsonProperty("automationConditions")]
            public List<JsonCondition> JsonConditions { get; set; }
            [JsonProperty("automationOptions")]
            public List<JsonOption> JsonOptions { get; set; }
            [JsonProperty("tags")]
            public List<string> JsonTags { get; set; }

            [JsonIgnore]
            public IEnumerable<IAutomationRuleCondition> Conditions => JsonConditions.Cast<IAutomationRuleCondition>();
            [JsonIgnore]
            public IEnumerable<IAutomationRuleOption> Options => JsonOptions.Cast<IAutomationRuleOption>();

            /// <summary>
            /// A missing or null "tags" array reads as an empty sequence, so the sorter's Any call
            /// always receives a sequence.
            /// </summary>
            [JsonIgnore]
            public IEnumerable<string> Tags => JsonTags ?? Enumerable.Empty<string>();
        }

        private class JsonCondition : IAutomationRuleCondition
        {
            public static JsonCondition FromAbstraction(IAutomationRuleCondition condition)
            {
                condition.AssertNotNull(nameof(condition));

                return new JsonCondition()
                {
                    Type = condition.Type,
                    JsonValue = condition.Value.ToList(),
                };
            }

            [JsonProperty("type")]
            public string Type { get; set; }
            [JsonProperty("value")]
            public List<string> JsonValue { get; set; }

            [JsonIgnore]
            public IEnumerable<string> Value => JsonValue;
        }

        private class JsonOption : IAutomationRuleOption
        {
            public static JsonOption FromAbstraction(IAutomationRuleOption option)
            {
                option.AssertNotNull(nameof(option));

                return new JsonOption()
                {
                    Type = option.Type,
                    JsonValue = option.Value.ToList(),
                };
            }

            [JsonProperty("type")]
            public string Type { get; set; }
            [JsonProperty("value")]
            public List<string> JsonValue { get; set; }

            [JsonIgnore]
            public IEnumerable<string> Value => JsonValue;
        }

        private readonly IContentEncryptionService _contentEncryptionService;
        /// <summary>
        /// Invoked on each access to JsonFilePath, so the path is resolved again for every
        /// operation.
        /// </summary>
        private readonly Func<string> _filePathProvider;
        /// <summary>
        /// Initial count 1, so it acts as a mutex across the Task.Run bodies below.
        /// </summary>
        private readonly SemaphoreSlim _semaphore;

        public AutomationRulesJsonStorageService(IContentEncryptionService contentEncryptionService, Func<string> filePathProvider)
        {
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));
            filePathProvider.AssertNotNull(nameof(filePathProvider));

            _contentEncryptionService = contentEncryptionService;
            _filePathProvider = filePathProvider;
            _semaphore = new SemaphoreSlim(1);
        }

        public string JsonFilePath => _filePathProvider();

        /// <summary>
        /// Runs on the thread pool. FileMode.Open throws if the file does not exist yet, and the
        /// exception surfaces through the returned task.
        /// </summary>
        public Task<IEnumerable<IAutomationRule>> RestoreAsync()
            => Task.Run(async () =>
            {
                try
                {
                    await _semaphore.WaitAsync();
                    // File stream, then decryption stream, then text reader, then JSON reader; the
                    // using blocks dispose them in reverse order.
                    using (FileStream fs = File.Open(JsonFilePath, FileMode.Open))
                    using (Stream outputStream = await _contentEncryptionService.CreateDecryptionOutputStreamAsync(fs))
                    using (StreamReader sr = new StreamReader(outputStream))
                    using (JsonReader reader = new JsonTextReader(sr))
                    {
                        var serializer = new JsonSerializer();

                        // Json.NET fills a concrete list here, so the lazy Cast result can still
                        // be enumerated after the streams are closed.
                        var jsonTags = serializer.Deserialize<IEnumerable<JsonAutomationRule>>(reader);

                        return jsonTags.Cast<IAutomationRule>();
                    }
                }
                finally
                {
                    _semaphore.Release();
                }
            });

        public Task<bool> SaveAsync(IEnumerable<IAutomationRule> value)
        {
            // This check runs on the caller's thread, before the task is queued.
            value.AssertNotNull(nameof(value));

            return Task.Run(async () =>
            {
                try
                {
                    await _semaphore.WaitAsync();
                    string outputFilePath = JsonFilePath;
                    // Creates the target directory on the first save; if the directory already
                    // exists, this call does nothing.
                    Directory.CreateDirectory(Path.GetDirectoryName(outputFilePath));

                    // GetTempFileName creates an empty file and returns its path, which is why
                    // OpenOrCreate is used.
                    var tmpFile = Path.GetTempFileName();
                    // Lazy: FromAbstraction runs for each rule while Serialize enumerates it.
                    var jsonStruct = value.Select(JsonAutomationRule.FromAbstraction);
                    using (FileStream fs = File.Open(tmpFile, FileMode.OpenOrCreate))
                    using (Stream inputStream = await _contentEncryptionService.CreateEncryptionInputStreamAsync(fs))
                    using (StreamWriter sw = new StreamWriter(inputStream))
                    using (JsonWriter writer = new JsonTextWriter(sw))
                    {
                        var serializer = new JsonSerializer();

                        // Leaving the using blocks flushes and closes the encryption stream, so
                        // the temp file is complete before the move.
                        serializer.Serialize(writer, jsonStruct);
                    }

                    // File.Move fails if the destination exists, so any old cache is deleted
                    // first.
                    if (File.Exists(outputFilePath))
                    {
                        File.Delete(outputFilePath);
                    }
                    File.Move(tmpFile, outputFilePath);

                    // The task only completes with true; any failure faults the task instead.
                    return true;
                }
                finally
                {
                    _semaphore.Release();
                }
            });
        }

        public Task RemoveStorageAsync()
            => Task.Run(async () =>
            {
                try
                {
                    await _semaphore.WaitAsync();
                    // A missing file is not an error; removal then does nothing.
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
    }
}
