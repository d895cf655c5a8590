/*
 * Builds a fresh set of REST clients, upload and download services and temporary storage on every
 * call, then chains eleven synchronization steps and runs them once with the caller's
 * configuration. Steps run in the order they are added. Decorators adapt the value passed along
 * the chain, so the session made early on travels to finalization, alone or paired in a tuple with
 * collected resources, push data or downloaded resources. One temporary file storage is shared by
 * the resource downloader and the archive extractor, and it is disposed once the chain finishes or
 * throws.
 */
using MessagePack;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.Resource;
using TalreRen.RDrive.Synchronization.Contract.Steps;
using TalreRen.RDrive.Synchronization.Extension;
using TalreRen.RDrive.Synchronization.Implementation.API;
using TalreRen.RDrive.Synchronization.Implementation.Converter.EnumConverter;
using TalreRen.RDrive.Synchronization.Implementation.Factory;
using TalreRen.RDrive.Synchronization.Implementation.Installation;
using TalreRen.RDrive.Synchronization.Implementation.Pull;
using TalreRen.RDrive.Synchronization.Implementation.Push;
using TalreRen.RDrive.Synchronization.Implementation.Resource;
using TalreRen.RDrive.Synchronization.Implementation.Session;
using TalreRen.RDrive.Synchronization.Implementation.Steps;
using TalreRen.RDrive.Synchronization.Implementation.Steps.Utils;
using TalreRen.RDrive.Synchronization.Implementation.Storage;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization
{
    [ExcludeFromCodeCoverage]
    public sealed class DataSynchronizationService : IDataSynchronizationService
    {
        /// <summary>
        /// Supplies HttpClient instances. Both REST service factories created in each call receive
        /// this same delegate, so JSON and MessagePack endpoints get their clients from one source.
        /// </summary>
        private readonly Func<HttpClient> _authenticatedHttpClientFactory;
        public DataSynchronizationService(Func<HttpClient> authenticatedHttpClientFactory)
        {
            // The delegate goes through AssertNotNull before it is stored, because every REST
            // service factory built later depends on it.
            authenticatedHttpClientFactory.AssertNotNull(nameof(authenticatedHttpClientFactory));
            _authenticatedHttpClientFactory = authenticatedHttpClientFactory;
        }
        /// <summary>
        /// Nothing built here outlives the call. Each call creates its own services and temporary
        /// storage, so separate calls share only the HttpClient factory.
        /// </summary>
        public async Task SynchronizeDataAsync(ISynchronizationConfiguration synchronizationConfiguration, CancellationToken cancellationToken)
        {
            // This one options object is passed to both the MessagePack service factory and the
            // pull data service, so the two share a single serializer configuration.
            var serializerOptions = MessagePackSerializerOptionsFactory.Create();
            var restAPIJsonRestAPIServiceFactory = new RefitJsonRestAPIServiceFactory(_authenticatedHttpClientFactory);
            var restAPIMessagePackRestAPIServiceFactory = new RefitMessagePackRestAPIServiceFactory(_authenticatedHttpClientFactory, serializerOptions);
            var restAPIResourceUploadService = new RestAPIResourceUploadService(restAPIJsonRestAPIServiceFactory);
            var resourceTypeEnumConverter = new ResourceTypeEnumConverter();
            // The storage is rooted at the system temporary directory. This instance goes to both
            // the downloader and the zip extractor, so it is released only after the whole chain,
            // not after each download.
            var temporaryFileStorage = new DisposableTemporaryFileStorageService(Path.GetTempPath());
            var remoteResourceDownloader = new RestAPIResourceDownloadService(restAPIJsonRestAPIServiceFactory, resourceTypeEnumConverter, temporaryFileStorage, new ZipResourceArchiveExtractor(new ZipArchiveDirectoryNameResourceTypeEnumConverter(), temporaryFileStorage));

            // The dictionary is keyed by each uploader's ProviderName and handed to the dispatcher
            // used by the push step. Only the Azure blob uploader is registered, and a duplicate
            // key would make this initializer throw. Each blob client is built from the
            // configuration's SAS URI whenever the factory lambda runs. Uploads use up to 5
            // concurrent transfers, an initial transfer of 5 * 1024 * 1024 = 5,242,880 bytes and
            // later chunks of at most 1,048,576 bytes.
            var resourceUploaders = new System.Collections.Generic.Dictionary<string, IResourceUploader>
            {
                {AzureBlobStorageResourceUploader.ProviderName, new AzureBlobStorageResourceUploader(new AzureBlobRemoteFileStorageService(configuration=>new Azure.Storage.Blobs.BlobClient(new Uri(configuration.SasUri))
                ,configuration=> new Azure.Storage.Blobs.Models.BlobUploadOptions {
                    TransferOptions = new Azure.Storage.StorageTransferOptions {
                        MaximumConcurrency = 5,
                        InitialTransferSize = 5 * 1024 * 1024,
                        MaximumTransferSize = 1024 * 1024
                    }
                },10))}
            };

            // Every step after the first is wrapped in a converter decorator. Its first lambda
            // picks the wrapped step's input from the value arriving on the chain. Its second
            // lambda merges that value with the step's output into what the next step receives, so
            // adjacent generic types must match. For example, CollectLocalResources ignores its
            // input, and its resources are paired with the session. The push step forwards that
            // pair unchanged. CollectLocalData then keeps only Item1, the session.
            // ProcessRemoteResources gets only Item2 and passes the session on. Finalization's own
            // output ends the chain.
            var synchronizationStepChain = new SynchronizationStepChainExecutor<Nothing>.Builder()
                .WithFirstStep(new InitializationSynchronizationStep(), 5.0F)
                .WithNextStep(new SessionInitializationSynchronizationStep(new RestAPIInstallationService(restAPIJsonRestAPIServiceFactory), new RestAPISynchronizationSessionService(restAPIJsonRestAPIServiceFactory)), 10.0F)
                .WithNextStep(new SynchronizationStepConverterDecorator<ISynchronizationSession, Nothing, System.Collections.Generic.IEnumerable<IUploadableResource>, (ISynchronizationSession, System.Collections.Generic.IEnumerable<IUploadableResource>)>(
                        new CollectLocalResourcesSynchronizationStep(),
                        input => Nothing.Default,
                        (input, output) => (input, output)
                    ), 5.0F)
                .WithNextStep(new SynchronizationStepConverterDecorator<(ISynchronizationSession, System.Collections.Generic.IEnumerable<IUploadableResource>), (ISynchronizationSession, System.Collections.Generic.IEnumerable<IUploadableResource>), Nothing, (ISynchronizationSession, System.Collections.Generic.IEnumerable<IUploadableResource>)>(
                        new PushLocalResourcesSynchronizationStep(restAPIResourceUploadService, new DispatcherResourceUploader(resourceUploaders)),
                        input => input,
                        (input, output) => input
                    ), 40.0F)
                .WithNextStep(new SynchronizationStepConverterDecorator<(ISynchronizationSession, System.Collections.Generic.IEnumerable<IUploadableResource>), Nothing, CoreWebApi.Sync.SyncPushDTO, (ISynchronizationSession, CoreWebApi.Sync.SyncPushDTO)>(
                        new CollectLocalDataSynchronizationStep(),
                        input => Nothing.Default,
                        (input, output) => (input.Item1, output)
                    ), 5.0F)
                .WithNextStep(new SynchronizationStepConverterDecorator<(ISynchronizationSession, CoreWebApi.Sync.SyncPushDTO), (ISynchronizationSession, CoreWebApi.Sync.SyncPushDTO), Nothing, ISynchronizationSession>(
                        new PushLocalDataSynchronizationStep(new RestAPIPushDataService(restAPIMessagePackRestAPIServiceFactory)),
                        input => input,
                        (input, output) => input.Item1
                    ), 15.0F)
                .WithNextStep(new SynchronizationStepConverterDecorator<ISynchronizationSession, ISynchronizationSession, Nothing, ISynchronizationSession>(
                        new PullAndProcessRemoteDataSynchronizationStep(new RestAPIPullDataService(restAPIMessagePackRestAPIServiceFactory, serializerOptions)),
                        input => input,
                        (input, output) => input
                    ), 20.0F)
                .WithNextStep(new SynchronizationStepConverterDecorator<ISynchronizationSession, ISynchronizationSession, System.Collections.Generic.IEnumerable<IResource>, (ISynchronizationSession, System.Collections.Generic.IEnumerable<IResource>)>(
                        new PullRemoteResourcesSynchronizationStep(remoteResourceDownloader),
                        input => input,
                        (input, output) => (input, output)
                    ), 40.0F)
                .WithNextStep(new SynchronizationStepConverterDecorator<(ISynchronizationSession, System.Collections.Generic.IEnumerable<IResource>), System.Collections.Generic.IEnumerable<IResource>, Nothing, ISynchronizationSession>(
                        new ProcessRemoteResourcesSynchronizationStep(),
                        input => input.Item2,
                        (input, output) => input.Item1
                    ), 10.0F)
                .WithNextStep(new SynchronizationStepConverterDecorator<ISynchronizationSession, ISynchronizationSession, Nothing, ISynchronizationSession>(
                        new CompletionSynchronizationStep(),
                        input => input,
                        (input, output) => input
                    ), 1.0F)
                .WithNextStep(new SynchronizationStepConverterDecorator<ISynchronizationSession, ISynchronizationSession, Nothing, Nothing>(
                        new FinalizationSynchronizationStep(),
                        input => input,
                        (input, output) => output
                    ), 5.0F)
                .Complete()
                .Build();

            // The using block disposes the shared temporary storage whether the chain completes,
            // is cancelled or throws.
            using (temporaryFileStorage)
            {
                // The chain starts from Nothing.Default because the first step needs no earlier
                // value. The configuration and cancellation token are handed to the executor
                // alongside it.
                await synchronizationStepChain.ExecuteStepsAsync(synchronizationConfiguration, Nothing.Default, cancellationToken);
            }
        }
    }
}
