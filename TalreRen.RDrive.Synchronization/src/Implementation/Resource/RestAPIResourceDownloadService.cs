using Refit;
using TalreRen.RDrive.Synchronization.Contract;
using TalreRen.RDrive.Synchronization.Contract.API;
using TalreRen.RDrive.Synchronization.Contract.Converter.EnumConverter;
using TalreRen.RDrive.Synchronization.Contract.Exceptions.Resource;
using TalreRen.RDrive.Synchronization.Contract.Resource;
using TalreRen.RDrive.Synchronization.Contract.Storage;
using TalreRen.RDrive.Synchronization.Extension;
using TalreRen.RDrive.Synchronization.Extension.System.Net.Http;
using TalreRen.RDrive.Synchronization.Implementation.System;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reactive;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace TalreRen.RDrive.Synchronization.Implementation.Resource
{
    /// <summary>
    /// Downloads a sync session's resources either in one request or page by page with per-page
    /// retries, reporting progress and reporting each failed attempt to an observer.
    /// </summary>
    internal class RestAPIResourceDownloadService: IResourceDownloadService
    {
        #region Local DTO

        /// <summary>
        /// DTO class that is used to extract all needed easily from the response headers of the request to get a page of resources.
        /// </summary>
        internal readonly struct ResourcePageResult
        {
            /// <summary>
            /// Built from the response of one resource request; the total count is null when the
            /// Resource-Count header is missing or not an integer.
            /// </summary>
            public ResourcePageResult(int? totalResourceCount, IEnumerable<IResource> resources)
            {
                TotalResourceCount = totalResourceCount;
                Resources = resources;
            }
            //Those values *should* never be null under normal circumstances. We will not pollute the interface class by putting it as nullable. Simply make sure its not null when doing the mapping from <c>HttpResponseMessage</c> to the interface class.
            public int? TotalResourceCount { get; }
            public IEnumerable<IResource> Resources { get; }
        }

        /// <summary>
        /// Refit turns these properties into the page and pageSize query string; the values are
        /// left null when downloading everything in one request.
        /// </summary>
        internal class ResourceDownloadQueryParams
        {
            [AliasAs("pageSize")]
            public int? PageSize { get; set; }
            [AliasAs("page")]
            public int? Page { get; set; }
        }

        #endregion

        /// <summary>
        /// The timestamp only makes the temporary archive name unlikely to collide with another
        /// download of the same project and session.
        /// </summary>
        private const string _datetime_format = "yyyy-dd-M--HH-mm-ss";

        private readonly IAPIServiceFactory _apiServiceProvider;
        private readonly IEnumConverter<ResourceType> _resourceTypeEnumConverter;
        private readonly ITemporaryFileStorageService _temporaryFileStorageService;
        private readonly IResourceArchiveExtractor _resourceArchiveExtractor;

        public RestAPIResourceDownloadService(IAPIServiceFactory apiServiceProvider, IEnumConverter<ResourceType> resourceTypeEnumConverter, ITemporaryFileStorageService temporaryFileStorageService, IResourceArchiveExtractor resourceArchiveExtractor)
        {
            apiServiceProvider.AssertNotNull(nameof(apiServiceProvider));
            resourceTypeEnumConverter.AssertNotNull(nameof(resourceTypeEnumConverter));
            temporaryFileStorageService.AssertNotNull(nameof(temporaryFileStorageService));
            resourceArchiveExtractor.AssertNotNull(nameof(resourceArchiveExtractor));

            _apiServiceProvider = apiServiceProvider;
            _resourceTypeEnumConverter = resourceTypeEnumConverter;
            _temporaryFileStorageService = temporaryFileStorageService;
            _resourceArchiveExtractor = resourceArchiveExtractor;
        }

        /// <summary>
        /// A null configuration or a null page size means a single request for everything;
        /// otherwise pages are fetched until the page count derived from the first Resource-Count
        /// header is reached. A page that still fails after its retries discards everything
        /// gathered so far and rethrows.
        /// </summary>
        public async Task<IEnumerable<IResource>> DownloadResourcesAsync(IProject project, ISynchronizationSession session, IResourceDownloadConfiguration resourceDownloadConfiguration, IProgress<ResourceDownloadTransferProgress> progress, IObserver<ResourceDownloadException> resourceDownloadExceptionObserver, IEnumerable<ResourceType> resourceFilter = null, CancellationToken? cancellationToken = null)
        {
            project.AssertNotNull(nameof(project));
            session.AssertNotNull(nameof(session));
            progress.AssertNotNull(nameof(progress));
            resourceDownloadExceptionObserver.AssertNotNull(nameof(resourceDownloadExceptionObserver));

            var service = _apiServiceProvider.Create<IResourceDownloadRestAPI>();
            CancellationToken ct = cancellationToken ?? CancellationToken.None;
            var resourceTypeFilter = ConvertResourceTypeFiler(resourceFilter);

            //Without the retry strategy, page size or page index specified, we make a single request to get all resources available. Considering the quantity of resources will vary wildly per project, and in most case, be low, this is a viable strat.
            if (resourceDownloadConfiguration?.PageSize == null)
            {
                // In single-request mode there is exactly one page, so page and page count are
                // both reported as 1 and the overall transfer equals the page transfer.
                var progressMapper = new LambdaProgress<TransferProgress>(p =>
                {
                    progress.Report(new ResourceDownloadTransferProgress(1, null, 1, p, null, 0, p));
                });
                return (await DownloadResourcePage(service: service, project: project, session: session, resourceTypeFilter: resourceTypeFilter, cancellationToken: ct, progress: progressMapper, pageSize: null, page: null)).Resources;
            }

            {
                //But in edge cases, we resort to a more elaborate strat of requesting the information by pages of resource to better manage network issues, downloaded data quantity.

                var aggregatedResources = new List<IResource>();
                // Collects the failed attempts of the current page so the final error can carry
                // all of them; it is cleared once a page succeeds.
                var pageDownloadExceptions = new List<Exception>();
                try
                {
                    // Stays null until a Resource-Count header arrives, so the loop condition
                    // falls back to a single page when the server never sends a count.
                    int? maxPageIndex = null;
                    int? expectedTotalResourceCount = null;

                    // A null retry count means one attempt per page with no retry.
                    int maxRetryCount = resourceDownloadConfiguration.RetryCount ?? 0;

                    // Bytes of all completed pages, so overall progress adds the current page's
                    // running count on top of it.
                    ulong accumulatedTransferredData = 0;
                    ulong currentPageTransferredData = 0;

                    // The bound is evaluated on every pass, so a page count learned during page 1
                    // extends the loop to the remaining pages.
                    for (int pageIndex = 1; pageIndex <= (maxPageIndex ?? 1); pageIndex++)
                    {
                        for (int pageRetryCount = 0; pageRetryCount <= maxRetryCount; pageRetryCount++)
                        {
                            try
                            {
                                ResourcePageResult s = await DownloadResourcePage(service: service,
                                project: project,
                                session: session,
                                resourceTypeFilter: resourceTypeFilter,
                                cancellationToken: ct,
                                progress: new LambdaProgress<TransferProgress>(p =>
                                {
                                    // Remembered so the total can be advanced by this page's final
                                    // byte count once the page succeeds.
                                    currentPageTransferredData = p.Transferred;

                                    progress.Report(new ResourceDownloadTransferProgress(pageIndex,
                                    resourceDownloadConfiguration.PageSize,
                                    maxPageIndex,
                                    p,
                                    expectedTotalResourceCount,
                                    aggregatedResources.Count,
                                    new TransferProgress(accumulatedTransferredData + currentPageTransferredData)));
                                }),
                                totalResourceCountObserver: Observer.Create<int?>(totalResourceCount =>
                                {
                                    expectedTotalResourceCount = totalResourceCount;
                                    // Only the first count sets the page count, so later pages
                                    // reporting a different total do not change how many pages are
                                    // requested.
                                    if (totalResourceCount != null && maxPageIndex == null && resourceDownloadConfiguration.PageSize > 0)
                                    {
                                        // For example, 45 resources with a page size of 20 give 45
                                        // / 20 = 2.25, rounded up to 3 pages.
                                        maxPageIndex = (int)Math.Ceiling(totalResourceCount.Value / (double)resourceDownloadConfiguration.PageSize);
                                    }
                                }),
                                pageSize: resourceDownloadConfiguration.PageSize,
                                page: pageIndex);

                                aggregatedResources.AddRange(s.Resources);
                                accumulatedTransferredData += currentPageTransferredData;
                                progress.Report(new ResourceDownloadTransferProgress(pageIndex, resourceDownloadConfiguration.PageSize, maxPageIndex, null, s.TotalResourceCount, aggregatedResources.Count, new TransferProgress(accumulatedTransferredData)));
                                // Leaves the retry loop once the page has succeeded.
                                break;
                            }
                            catch (ResourceDownloadException e)
                            {
                                pageDownloadExceptions.Add(e);
                                resourceDownloadExceptionObserver.OnNext(e);

                                // The attempt count is retry count + 1, so with RetryCount 2 the
                                // third failure ends the download.
                                if (pageRetryCount >= maxRetryCount)
                                {
                                    throw new ResourceDownloadException($"Resource page [page: {pageIndex}, pageSize: {resourceDownloadConfiguration.PageSize}] download failed after {pageRetryCount} retries", new AggregateException(pageDownloadExceptions));
                                }
                            }
                        }

                        // Failures that were later retried successfully must not appear in the
                        // error of a later page.
                        pageDownloadExceptions.Clear();
                    }

                    return aggregatedResources;
                }
                catch (Exception e)
                {
                    // No partial result is returned to the caller when any page fails or the
                    // download is cancelled.
                    aggregatedResources.Clear();
                    throw e;
                }
                finally
                {
                    // Completion is signalled to the exception observer whether the download
                    // succeeded or failed, but only in paged mode.
                    resourceDownloadExceptionObserver.OnCompleted();
                }
            }
        }

        public async Task<IResourceDownloadConfiguration> GetResourceDownloadConfigAsync(IProject project, ISynchronizationSession session, IEnumerable<ResourceType> resourceFilter = null, CancellationToken? cancellationToken = null)
        {
            project.AssertNotNull(nameof(project));
            session.AssertNotNull(nameof(session));

            var service = _apiServiceProvider.Create<IResourceDownloadRestAPI>();
            CancellationToken ct = cancellationToken ?? CancellationToken.None;
            return await service.GetResourcesDownloadConfigAsync(project.Code, session.Id, ConvertResourceTypeFiler(resourceFilter), ct);
        }

        #region Internal Class

        internal class ResourceConfigurationJsonMapper : IResourceDownloadConfiguration
        {
            [JsonPropertyName("pageSize")]
            public int? PageSize { get; set; }
            [JsonPropertyName("retryCount")]
            public int? RetryCount { get; set; }
        }

        //Most of the members and his interface are internal because we have no real use of it in a public way.
        //However, since in a wide extent this implementation is similar to a typical class autogenerated class net swagger, deviation from this is encourage.
        //In extenso, any implementation [of RDrive Sync software], may differ from the underlying RESTAPI implementation.
        //Only structure as described by RDrive.Synchroncation.Contract plugin interface will remain constant are return types, method name and general parameter signature.
        //E.g. the <c>GetResourcesAsync</c> does not tell us of any technological being used to implement, whereas in this implementation, we further document that it uses the Refit framework.
        [Headers("Authorization: Bearer")]
        internal interface IResourceDownloadRestAPI
        {
            [Get("/api/{projectCode}/synchronization/{sessionId}/pull-session/resources/config")]
            Task<ResourceConfigurationJsonMapper> GetResourcesDownloadConfigAsync(string projectCode, string sessionId, [Query(CollectionFormat.Multi)] string[] resourceTypes, CancellationToken cancellationToken);

            [Get("/api/{projectCode}/synchronization/{sessionId}/pull-session/resources")]
            Task<HttpResponseMessage> GetResourcesAsync(string projectCode, string sessionId, [Query(CollectionFormat.Multi)] string[] resourceTypes, ResourceDownloadQueryParams parameters, CancellationToken cancellationToken);
        }

        internal static class ResourceDownloadRestAPIConstants
        {
            public const string RESOURCE_COUNT_HEADER_NAME = "Resource-Count";
        }

        #endregion

        /// <summary>
        /// Fetches one page, copies its archive to a temporary file while reporting bytes, then
        /// extracts it. Every failure except cancellation is wrapped as a page download exception
        /// so the caller's retry loop catches it.
        /// </summary>
        private async Task<ResourcePageResult> DownloadResourcePage(IResourceDownloadRestAPI service, IProject project, ISynchronizationSession session, [Query(CollectionFormat.Multi)] string[] resourceTypeFilter, CancellationToken cancellationToken, IProgress<TransferProgress> progress, IObserver<int?> totalResourceCountObserver = null, int? pageSize = null, int? page = null)
        {
            long? expectedContentLength = null;

            try
            {
                using (HttpResponseMessage response = await service.GetResourcesAsync(project.Code, session.Id, resourceTypeFilter, new ResourceDownloadQueryParams { Page = page, PageSize = pageSize }, cancellationToken))
                using (Stream streamToReadFrom = await response.Content.ReadAsStreamAsync())
                {
                    // A missing or zero Content-Length is reported as an unknown total rather than
                    // zero.
                    expectedContentLength = response.Content.Headers.ContentLength > 0 ? response.Content.Headers.ContentLength : (long?)null;

                    int? totalResourceCount = null;
                    if (response.TryGetValuesFromHeaders(ResourceDownloadRestAPIConstants.RESOURCE_COUNT_HEADER_NAME, out var values) && values.Any())
                    {
                        if (int.TryParse(values.First(), out var totalResourcesCount))
                        {
                            totalResourceCount = totalResourcesCount;
                        }
                    }
                    // Called with null too, so the observer always gets the latest value for this
                    // page.
                    totalResourceCountObserver?.OnNext(totalResourceCount);

                    var fileToWriteTo = _temporaryFileStorageService.GetTemporaryFilePath($"{DateTime.Now.ToString(_datetime_format)}_{project.Code}_{session.Id}.zip");
                    try
                    {
                        using (Stream streamToWriteTo = File.Open(fileToWriteTo, FileMode.Create))
                        {
                            // The byte counts come from the copy through the lambda, and the copy
                            // writes in 4096-byte buffers.
                            await streamToReadFrom.CopyToAsync(streamToWriteTo, new LambdaProgress<long>(l => progress.Report(new TransferProgress((ulong)l, (ulong?)expectedContentLength))), cancellationToken, 4096);
                            // The extractor receives the same stream that was just written, which
                            // is still positioned at its end.
                            IEnumerable<IResource> resources = await _resourceArchiveExtractor.ExtractResourcesAsync(project, session, streamToWriteTo, cancellationToken);
                            return new ResourcePageResult(totalResourceCount, resources);
                        }
                    }
                    finally
                    {
                        // The temporary archive is removed whether extraction succeeds or throws.
                        File.Delete(fileToWriteTo);
                    }
                }
            }
            catch (Exception e) when (!(e is OperationCanceledException))
            {
                throw new ResourcePageDownloadException($"Resource page [page: {page}, pageSize: {pageSize}]", e);
            }
        }

        /// <summary>
        /// Null means no resource type parameter at all; an empty filter is sent as "None" so the
        /// server filters everything out.
        /// </summary>
        private string[] ConvertResourceTypeFiler(IEnumerable<ResourceType> resourceFilter)
        {
            //This is a contract that if anything is send, it must be present in the server.
            if (resourceFilter == null)
                return new string[] { };

            //We relay this to the crud conversion of the resourceType of the server instead of converting this "local" to send the same value (i.e. in case one client still sent that value). We have to rely on the "None" on the server side.
            if (!resourceFilter.Any())
                return new[] { "None" };

            return resourceFilter.Select(_resourceTypeEnumConverter.ToString).ToArray();
        }
    }
}
