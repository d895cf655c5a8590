/*
 * Applies data and resources received from the server during synchronization to the local project.
 * Pulled data chunks and push results are each handed to a matching Realm remote-data handler. Any
 * exceptions that handler returns are added to the synchronization handle rather than thrown here.
 * Pulled resources are written one by one through the project's resource service, each first
 * resolved to a local resource description.
 */
using Business.Context.Project;
using Business.Contract.Service.Project.Synchronization;
using Business.Contract.Service.Resource;
using Business.Implementation.Synchronization.Context;
using Business.Resource;
using Common.Contract;
using Common.Contract.Converter;
using Common.EnumConverter;
using Common.Extension;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using CoreWebApi.Sync;
using Common.Contract.Logger;
using TalreRen.RDrive.Synchronization.Contract;
using Newtonsoft.Json;
using Common.IO;
using System.IO;
using Common.Helper;
using Realms;
using SynchronizationException = Business.Contract.Exceptions.Synchronization.SynchronizationException;

namespace Business.Implementation.Synchronization
{
    internal class SynchronizationRemoteDataHandler : ISynchronizationRemoteDataHandler
    {
        private readonly ILogger _logger;
        private readonly IResourceDescriptionProvider _resourceDescriptionProvider;
        private readonly IRealmSynchronizationContext _realmSynchronizationContext;
        private readonly IRealmRemoteDataHandler<SyncPushResultDTO> _realmSyncPushResultDTODataHandler;
        private readonly IRealmRemoteDataHandler<SyncPullDTO> _realmSyncPullDTODataHandler;
        private readonly IConverter<TalreRen.RDrive.Synchronization.Contract.ResourceType, Contract.Service.Resource.ResourceType> _resourceTypeEnumConverter;

        /// <summary>
        /// Every dependency is checked for null before it is stored, so a missing one fails at
        /// construction rather than in the middle of a synchronization.
        /// </summary>
        public SynchronizationRemoteDataHandler(ILogger logger,
            IResourceDescriptionProvider resourceDescriptionProvider, IRealmSynchronizationContext realmSynchronizationContext,
            IRealmRemoteDataHandler<SyncPushResultDTO> realmSyncPushResultDTODataHandler, 
            IRealmRemoteDataHandler<SyncPullDTO> realmSyncPullDTODataHandler,
            IConverter<TalreRen.RDrive.Synchronization.Contract.ResourceType, Contract.Service.Resource.ResourceType> resourceTypeEnumConverter)
        {
            logger.AssertNotNull(nameof(logger));
            resourceDescriptionProvider.AssertNotNull(nameof(resourceDescriptionProvider));
            realmSynchronizationContext.AssertNotNull(nameof(realmSynchronizationContext));
            realmSyncPushResultDTODataHandler.AssertNotNull(nameof(realmSyncPushResultDTODataHandler));
            realmSyncPullDTODataHandler.AssertNotNull(nameof(realmSyncPullDTODataHandler));
            resourceTypeEnumConverter.AssertNotNull(nameof(resourceTypeEnumConverter));

            _logger = logger;
            _resourceDescriptionProvider = resourceDescriptionProvider;
            _realmSynchronizationContext = realmSynchronizationContext;
            _realmSyncPushResultDTODataHandler = realmSyncPushResultDTODataHandler;
            _realmSyncPullDTODataHandler = realmSyncPullDTODataHandler;
            _resourceTypeEnumConverter = resourceTypeEnumConverter;
        }

        public async Task HandlePullDataChunkAsync(SyncPullDTO pullData)
        {
            // The handler runs against the shared Realm context and returns its errors instead of
            // throwing them, and they are collected on the handle.
            var exceptions = await _realmSyncPullDTODataHandler.HandleAsync(_realmSynchronizationContext, pullData);
            _realmSynchronizationContext.SynchronizationHandle.AddSynchronizationExceptions(exceptions);
        }

        public async Task HandlePullResourcesAsync(IEnumerable<IResource> resources)
        {
            _logger.Debug("Handling pull resources async");
            // The project context, user and project are read once and reused for every resource in
            // the batch.
            var projectContext = _realmSynchronizationContext.GetProjectContext();
            var resourceService = projectContext.ResourceService;
            // Resources are processed sequentially. An exception at any step stops the loop,
            // leaving earlier resources written and later ones untouched.
            foreach (var resource in resources)
            {
                // The library's resource type and the MIME type are translated into the business
                // resource type and file format that the description provider needs to locate the
                // local file.
                var resourceType = _resourceTypeEnumConverter.Convert(resource.ResourceType);
                var formatType = FileFormatTypeConverter.FromMimeType(resource.MimeType);
                var resourceDescription =  _resourceDescriptionProvider.GetResourceDescription(resourceType, resource.Id, formatType,
                    projectContext.User, projectContext.Project);
                // The using block disposes the incoming stream for skipped resources too, since
                // continue leaves the block.
                using (var inputStream = resource.Stream.Value)
                {
                    // Linked documents and documents that already exist locally are kept and the
                    // downloaded copy is dropped, so local edits are not lost; other types are
                    // overwritten.
                    if (resourceService.Exists(resourceDescription))
                    {
                        if (resourceDescription.ResourceType == Contract.Service.Resource.ResourceType.LinkedDocument || resourceDescription.ResourceType == Contract.Service.Resource.ResourceType.Document)
                            //We loose data in the process
                        {
                            _logger.Warn(
                                $"Resource [Type:{resourceDescription.ResourceType}, Id: {resourceDescription.ResourceId}, Format: {resourceDescription.ResourceFormatType}] already exist locally. Ignoring the new value as there is a risk to loose data");
                            continue;
                        }
                    }
                    // Any other existing resource, or a new one, is opened for writing and the
                    // downloaded bytes are copied into it. The output stream is disposed before
                    // the next resource starts.
                    using (var outputStream =
                        await resourceService.GetResourceStreamAsync(resourceDescription, AccessMode.Write))
                    {
                        await inputStream.CopyToAsync(outputStream);
                    }
                }
            }
        }

        public async Task HandlePushDataResultAsync(SyncPushResultDTO result)
        {
            // Mirrors HandlePullDataChunkAsync for the server's reply to pushed data.
            var exceptions = await _realmSyncPushResultDTODataHandler.HandleAsync(_realmSynchronizationContext, result);
            _realmSynchronizationContext.SynchronizationHandle.AddSynchronizationExceptions(exceptions);
        }
    }
}
