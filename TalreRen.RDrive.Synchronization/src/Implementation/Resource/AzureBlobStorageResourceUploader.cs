/*
 * Uploads resources to Azure Blob Storage through the remote file storage service and reports one
 * result per stored file. Each upload configuration arrives as a loosely typed object. It is
 * round-tripped through JSON to read its SAS URI and resource id, then joined with the matching
 * resource to build a typed file configuration. The service's results are mapped back to upload
 * results. Each result recovers its original resource from the file configuration object the
 * service returns with it.
 */
using TalreRen.RDrive.Synchronization.Contract;
using System.Linq;
using TalreRen.RDrive.Synchronization.Contract.Resource;
using System.Threading;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using TalreRen.RDrive.Synchronization.Extension;
using System.Text.Json;
using System.Text.Json.Serialization;
using TalreRen.RDrive.Synchronization.Implementation.Storage;
using TalreRen.RDrive.Synchronization.Contract.Storage;

namespace TalreRen.RDrive.Synchronization.Implementation.Resource
{
    internal class AzureBlobStorageResourceUploader : IResourceUploader
    {
        /// <summary>
        /// Generic over the Azure configuration type, so the service receives the typed
        /// configurations this class builds.
        /// </summary>
        private readonly IRemoteFileStorageService<IAzureFileConfiguration> _remoteFileStorageService;

        /// <summary>
        /// Only storage configurations whose Provider equals this exact, case-sensitive value are
        /// accepted by UploadResourcesAsync.
        /// </summary>
        public static string ProviderName => "azureBlobStorage";

        public AzureBlobStorageResourceUploader(IRemoteFileStorageService<IAzureFileConfiguration> remoteFileStorageService)
        {
            remoteFileStorageService.AssertNotNull(nameof(remoteFileStorageService));
            _remoteFileStorageService = remoteFileStorageService;
        }

        /// <summary>
        /// Validates its inputs, turns every upload configuration into an Azure file configuration,
        /// uploads them in one call, then converts each storage result. The cancellation token is
        /// not checked before the upload starts.
        /// </summary>
        public async Task<IEnumerable<IResourceUploadResult>> UploadResourcesAsync(IStorageConfiguration configuration, IEnumerable<IUploadableResource> resources, IProgress<long> progress, CancellationToken cancellationToken)
        {
            configuration.AssertNotNull(nameof(configuration));
            resources.AssertNotNull(nameof(resources));
            progress.AssertNotNull(nameof(progress));
            configuration.Provider.Assert
            (
                nameof(configuration.Provider),
                p => p == ProviderName
            );

            // ToDictionary throws if two resources share an Id or an Id is null, so resource ids
            // must be unique.
            var resourceDictionary = resources.ToDictionary(r => r.Id);
            var uploadResults = await _remoteFileStorageService.UploadFilesAsync
            (
                configuration.UploadConfigurations.Select(c => (IAzureFileConfiguration)MapDynamicConfiguration(c, resourceDictionary)).ToList(),
                progress,
                cancellationToken
            );

            // ToList materializes the adapters, so the returned sequence is not re-evaluated on
            // each enumeration.
            return uploadResults
                .Select(StorageResultAdapter.From)
                .ToList();
        }

        /// <summary>
        /// Serializes the runtime object and reads it back into the mapper. System.Text.Json
        /// matches names case-sensitively by default, so the source must serialize to exactly
        /// "sasUri" and "resourceId". For example, {"sasUri":"u","resourceId":"a"} yields the
        /// resource with Id "a" and SAS URI "u".
        /// </summary>
        private IAzureFileConfiguration MapDynamicConfiguration(dynamic configuration, IDictionary<string, IUploadableResource> resourceDictionary)
        {
            var jsonString = JsonSerializer.Serialize(configuration);
            AzureFileConfigurationJsonMapper jsonMapper = JsonSerializer.Deserialize<AzureFileConfigurationJsonMapper>(jsonString);
            // The indexer throws if the resource id is absent from the dictionary, and also if it
            // came back null.
            return AzureFileConfiguration.From(resourceDictionary[jsonMapper.ResourceId], jsonMapper);
        }

        /// <summary>
        /// Exists only to deserialize the two JSON fields the upload needs; any other fields of the
        /// configuration are ignored.
        /// </summary>
        private class AzureFileConfigurationJsonMapper
        {
            [JsonPropertyName("sasUri")]
            public string SasUri { get; set; }

            [JsonPropertyName("resourceId")]
            public string ResourceId { get; set; }
        }

        private class AzureFileConfiguration : IAzureFileConfiguration
        {
            public string SasUri { get; set; }

            public ResourceType ResourceType { get; set; }

            public string ResourceId { get; set; }

            public Lazy<global::System.IO.Stream> Stream { get; set; }

            public long ResourceSize { get; set; }

            public string MimeType { get; set; }

            public bool OverrideIfExist { get; set; }

            /// <summary>
            /// Holds the source resource so StorageResultAdapter can hand it back with the result.
            /// </summary>
            internal IUploadableResource Resource { get; set; }

            public static AzureFileConfiguration From(IUploadableResource resource, AzureFileConfigurationJsonMapper jsonMapper) =>
                new AzureFileConfiguration
                {
                    ResourceId = resource.Id,
                    ResourceType = resource.ResourceType,
                    MimeType = resource.MimeType,
                    Stream = resource.Stream,
                    ResourceSize = (long)resource.Length,
                    SasUri = jsonMapper.SasUri,
                    OverrideIfExist = resource.OverrideIfExist,
                    Resource = resource,
                };
        }

        private class StorageResultAdapter : IResourceUploadResult
        {
            public IUploadableResource Resource { get; set; }
            public UploadStatus UploadStatus { get; set; }

            public string StorageId { get; set; }

            public static StorageResultAdapter From(IStorageResult storageResult)
            {
                // Any status other than Stored or Error, including ones added later, is reported
                // as Unknown.
                var uploadStatus = storageResult.Status switch
                {
                    StorageStatus.Stored => UploadStatus.Uploaded,
                    StorageStatus.Error => UploadStatus.Error,
                    _ => UploadStatus.Unknown,
                };
                // The "as" cast expects the service to return the same AzureFileConfiguration
                // objects it was given; any other type gives null and the property access throws.
                return new StorageResultAdapter
                {
                    Resource = (storageResult.FileConfiguration as AzureFileConfiguration).Resource,
                    UploadStatus = uploadStatus,
                    StorageId = storageResult.StorageId,
                };
            }
        }
    }
}
