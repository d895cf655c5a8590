/*
 * Uploads a batch of files to Azure Blob Storage with a cap on how many run at once, and folds the
 * byte counts of each blob into one running total for the caller. Each upload gets its BlobClient
 * and BlobUploadOptions from the injected factories. The SDK reports cumulative progress for each
 * blob; UploadProgressAdapter turns that into a (previous, new) pair, and DeltaProgressAdapter
 * adds the difference to a total shared by the whole batch. Results come back in the order of the
 * input configurations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using TalreRen.RDrive.Synchronization.Contract.Storage;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.Storage
{
    internal class AzureBlobRemoteFileStorageService : IRemoteFileStorageService<IAzureFileConfiguration>
    {
        private readonly Func<IAzureFileConfiguration, BlobClient> _blobClientFactory;
        private readonly Func<IAzureFileConfiguration, BlobUploadOptions> _blobUploadOptionsProvider;
        /// <summary>
        /// This is the maximum number of uploads in flight at once. It defaults to 10, and the
        /// constructor rejects values below 1.
        /// </summary>
        private readonly int _uploadConcurrencyLevel;

        public AzureBlobRemoteFileStorageService(Func<IAzureFileConfiguration, BlobClient> blobClientFactory, Func<IAzureFileConfiguration, BlobUploadOptions> blobUploadOptionsProvider,int uploadConcurrencyLevel = 10)
        {
            blobClientFactory.AssertNotNull(nameof(blobClientFactory));
            blobUploadOptionsProvider.AssertNotNull(nameof(blobUploadOptionsProvider));
            uploadConcurrencyLevel.Assert(nameof(uploadConcurrencyLevel), i => i >= 1);

            _blobClientFactory = blobClientFactory;
            _blobUploadOptionsProvider = blobUploadOptionsProvider;
            _uploadConcurrencyLevel = uploadConcurrencyLevel;
        }

        public async Task<IEnumerable<IStorageResult>> UploadFilesAsync(IEnumerable<IAzureFileConfiguration> configurations, IProgress<long> progress, CancellationToken? cancellationToken = null)
        {
            // There is one accumulator per call, shared by every upload in this batch, so the
            // caller sees the batch total rather than counts for each file.
            DeltaProgressAdapter progressAdapter = new DeltaProgressAdapter(progress);
            using SemaphoreSlim semaphore = new SemaphoreSlim(_uploadConcurrencyLevel);
            // StartNew with an async lambda yields a Task<Task<IStorageResult>>, and Unwrap turns
            // it into the inner upload task, so WhenAll waits for the uploads themselves. If any
            // upload throws, the awaited WhenAll throws too.
            return await Task.WhenAll(configurations.Select(config => Task.Factory.StartNew(async () =>
                                                                                                        {
                                                                                                            try
                                                                                                            {
                                                                                                                await semaphore.WaitAsync();
                                                                                                                // Each upload gets its own UploadProgressAdapter
                                                                                                                // because the SDK reports the bytes sent so far for
                                                                                                                // one blob, and a delta needs that blob's last
                                                                                                                // value.
                                                                                                                return await UploadFileAsync(config, new UploadProgressAdapter(progressAdapter), cancellationToken);
                                                                                                            }
                                                                                                            finally
                                                                                                            {
                                                                                                                semaphore.Release();
                                                                                                            }
                                                                                                        })
                                                                                        .Unwrap()))
                                    .ConfigureAwait(false);
        }

        private async Task<IStorageResult> UploadFileAsync(IAzureFileConfiguration configuration, IProgress<long> progress, CancellationToken? cancellationToken = null)
        {
            CancellationToken ct = cancellationToken ?? CancellationToken.None;

            BlobClient client = _blobClientFactory(configuration);
            BlobUploadOptions uploadOptions = _blobUploadOptionsProvider(configuration);

            uploadOptions.ProgressHandler = progress;
            // IfNoneMatch with the wildcard ETag makes the service refuse the write when the blob
            // already exists. That refusal surfaces as the BlobAlreadyExists error handled below.
            if (!configuration.OverrideIfExist) uploadOptions.Conditions = new BlobRequestConditions { IfNoneMatch = new ETag("*") };
            UploadResult result = new UploadResult
                                  {
                                      FileConfiguration = configuration,
                                      Status = StorageStatus.Unknown
                                  };

            using Stream stream = configuration.Stream.Value;

            try
            {
                // Only the content type is set. Any other headers returned by the options provider
                // are kept.
                if (!string.IsNullOrEmpty(configuration.MimeType))
                {
                    var headers = uploadOptions.HttpHeaders ?? new BlobHttpHeaders();
                    headers.ContentType = configuration.MimeType;
                    uploadOptions.HttpHeaders = headers;
                }

                Response<BlobContentInfo> res = await client.UploadAsync(stream, uploadOptions, ct);
                result.Status = StorageStatus.Stored;
                // StorageId stays null when the response carries no value, and also on the
                // already-exists path.
                result.StorageId = res.Value?.VersionId;
            }
            catch (RequestFailedException e) when (e.ErrorCode == BlobErrorCode.BlobAlreadyExists)
            {
                result.Status = StorageStatus.Stored;
                // An existing blob counts as stored, and its full size is reported so the batch
                // total still grows by that file. For example, if nothing was reported yet for a
                // 500-byte file, the adapter sends (0, 500) and the total rises by 500.
                progress.Report(configuration.ResourceSize);
            }

            return result;
        }
        
        /// <summary>
        /// Keeps the running total for one batch. Each Report adds NewByteCount minus
        /// PreviousByteCount under a one-slot semaphore on a background task, so the caller of
        /// Report never waits. For example, (0, 100) and (100, 250) from one blob plus (0, 40) from
        /// another bring the total to 290.
        /// </summary>
        private class DeltaProgressAdapter : IProgress<(long PreviousByteCount, long NewByteCount)>
        {
            private readonly SemaphoreSlim _semaphore;
            private long _acc;
            private readonly IProgress<long> _progress;

            public DeltaProgressAdapter(IProgress<long> progress)
            {
                _progress = progress;
                _semaphore = new SemaphoreSlim(1);
            }

            public void Report((long PreviousByteCount, long NewByteCount) value)
            {
                _ = Task.Run(async () =>
                             {
                                 try
                                 {
                                     await _semaphore.WaitAsync();
                                     _acc += value.NewByteCount - value.PreviousByteCount;
                                     _progress.Report(_acc);
                                 }
                                 finally
                                 {
                                     _semaphore.Release();
                                 }
                             });
            }
        }
        
        /// <summary>
        /// Turns the cumulative byte count of one blob into a (previous, new) pair by remembering
        /// the last value. The last value starts at 0, so the first report carries the whole count
        /// so far.
        /// </summary>
        private class UploadProgressAdapter : IProgress<long>
        {
            private readonly IProgress<(long PreviousByteCount, long NewByteCount)> _progress;
            private          long                                                   _lastValue;

            public UploadProgressAdapter(IProgress<(long PreviousByteCount, long NewByteCount)> progress)
            {
                _progress = progress;
            }

            public void Report(long value)
            {
                long prevValue = _lastValue;
                _lastValue = value;
                _progress.Report((prevValue, value));
            }
        }

        /// <summary>
        /// This result is filled in while one upload runs. Status starts as Unknown and becomes
        /// Stored on success or when the blob already exists.
        /// </summary>
        private class UploadResult : IStorageResult
        {
            public IFileConfiguration FileConfiguration { get; set; }
            public StorageStatus      Status            { get; set; }
            public string?            StorageId         { get; set; }
        }
    }
}
