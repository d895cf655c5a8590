/*
 * After a realm synchronization, finds every stored user whose avatar URL is non-blank and parses
 * as a URI, and downloads the avatars not yet stored locally. The user list is read inside the
 * project realm's thread and turned into plain AvatarDownloadInfo records, so the downloads can
 * run outside that thread. All downloads start together, each writing into a stream opened for
 * writing on the avatar's resource. A failed download does not throw; its error is added to the
 * context's synchronization handle as a FailedToDownloadAvatarException.
 */
using Business.Implementation.Synchronization.Context;
using Business.Resource;
using Common.Http.Contract;
using System.Threading.Tasks;
using Common.Extension;
using Common.Contract.Logger;
using System.Linq;
using Data.RealmDatabase.Model.User;
using System;
using Business.Contract.Service.Resource;
using Business.Contract.Exceptions.Synchronization;
using Business.Contract.Model.User;
using Business.Contract.Model.Project;
using System.Collections.Generic;

namespace Business.Implementation.Synchronization.FinalizerAction
{
    internal class UserAvatarDownloaderSynchronizationFinalizerAction : BaseFinalizerAction
    {
        #region [-- Members --]

        /// <summary>
        /// Resource service
        /// </summary>
        private readonly IResourceService _resourceService;

        /// <summary>
        /// Document downloader service.
        /// </summary>
        private readonly IDocumentDownloaderService _documentDownloaderService;

        /// <summary>
        /// Entity resource identifier.
        /// </summary>
        private readonly IRealmEntityResourceIdentifier _realmEntityResourceIdentifier;

        #endregion

        #region [-- Constructor --]

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logger">Logger.</param>
        /// <param name="resourceService">Resource service.</param>
        /// <param name="documentDownloaderService">Document downloader service.</param>
        /// <param name="realmEntityResourceIdentifier">Entity resource identifier.</param>
        public UserAvatarDownloaderSynchronizationFinalizerAction(
                    Common.Contract.Logger.ILogger logger,
                    IResourceService resourceService,
                    IDocumentDownloaderService documentDownloaderService,
                    IRealmEntityResourceIdentifier realmEntityResourceIdentifier) :
            base(logger)
        {
            // Null dependencies are rejected here, at construction, rather than at first use
            // during a synchronization.
            resourceService.AssertNotNull(nameof(resourceService));
            documentDownloaderService.AssertNotNull(nameof(documentDownloaderService));
            realmEntityResourceIdentifier.AssertNotNull(nameof(realmEntityResourceIdentifier));

            _resourceService = resourceService;
            _documentDownloaderService = documentDownloaderService;
            _realmEntityResourceIdentifier = realmEntityResourceIdentifier;
        }

        #endregion

        #region [-- Protected methods --]

        /// <summary>
        /// Download avatar info.
        /// </summary>
        private class AvatarDownloadInfo
        {
            /// <summary>
            /// User's ID.
            /// </summary>
            public string UserId;

            /// <summary>
            /// URL and name of the file to be downloaded.
            /// </summary>
            public Uri DownloadUrl;

            /// <summary>
            /// Destination resource.
            /// </summary>
            public IResourceDescription AvatarResourceDescription;
        }

        /// <inheritdoc />
        /// <summary>
        /// Executes internal async.
        /// </summary>
        /// <param name="realmSynchronizationContext">Information about context of this execution.</param>
        /// <returns></returns>
        public override async Task ExecuteInternalAsync(IRealmSynchronizationContext realmSynchronizationContext)
        {
            // The current user and project are read once and later passed to the resource
            // identifier for every avatar.
            realmSynchronizationContext.AssertNotNull(nameof(realmSynchronizationContext));
            IUser user = realmSynchronizationContext.User;
            IProject project = realmSynchronizationContext.Project;

            Logger.Trace("Gathering user's avatar URLs");

            // The query runs through ExecuteInRealmThreadAsync, so realm objects are only touched
            // on the realm's own thread. ToList loads all users into memory first, so the
            // filtering and the service calls below run on ordinary objects. A null-returning
            // Select followed by a non-null Where acts as a combined filter and map.
            List<AvatarDownloadInfo> avatarUrls = await realmSynchronizationContext.GetProjectContext().ProjectRealmService.ExecuteInRealmThreadAsync((realm) =>
            {
                return realm
                    .All<RealmUser>()
                    .ToList()
                    .Where(u => !String.IsNullOrWhiteSpace(u.AvatarUrl))
                    .Select(realmUser =>
                    {
                        // With RelativeOrAbsolute, only strings that form neither a relative nor
                        // an absolute URI are rejected; those users are skipped.
                        bool canCreate = Uri.TryCreate(realmUser.AvatarUrl, UriKind.RelativeOrAbsolute, out Uri x);
                        if (!canCreate)
                        {
                            return null;
                        }
                        Uri downloadUrl = realmUser.AvatarUrl.ToHttpUri();

                        // The target resource depends on the avatar's owner and on the current
                        // user and project, so the same avatar may resolve to a different resource
                        // in another context.
                        IExtendedResourceDescription avatarResourceDescription = _realmEntityResourceIdentifier.GetResourceDescription(realmUser, user, project);

                        // If avatar image already exists, we don't need to re-download it
                        if (_resourceService.Exists(avatarResourceDescription))
                        {
                            // An avatar that already exists as a resource is skipped, so a
                            // repeated synchronization only downloads missing images.
                            return null;
                        }

                        return new AvatarDownloadInfo
                        {
                            UserId = realmUser.Id,
                            DownloadUrl = downloadUrl,
                            AvatarResourceDescription = avatarResourceDescription
                        };
                    })
                    .Where(x => x != null)
                    .ToList();
            });

            // The count covers only avatars that still need downloading, after invalid URLs and
            // existing resources are removed.
            Logger.Trace($"There are {avatarUrls.Count} user's avatar to download");

            // No limit is placed on concurrency: with 50 missing avatars, 50 downloads are started
            // at once. The awaited task completes only after every continuation has finished
            // recording its errors.
            await Task.WhenAll(avatarUrls.Select(info =>
            {
                // The write stream is opened only when the downloader asks for it, and it is
                // waited on synchronously with .Result because the provider must return a stream,
                // not a task.
                return _documentDownloaderService
                            .DownloadDocument(
                                uri: info.DownloadUrl,
                                streamProvider: () => _resourceService.GetResourceStreamAsync(info.AvatarResourceDescription, AccessMode.Write).Result)
                            .Task
                            .ContinueWith(t =>
                            {
                                // A faulted task supplies its own exception; otherwise the
                                // downloader's result may carry an error, and either one counts as
                                // a failure.
                                Exception error = t.Exception ?? t.Result?.Error;
                                if (error != null)
                                {
                                    string details = $"{{ Id = {info?.UserId}, AvatarUrl = {info.DownloadUrl} }}";
                                    string errorMessage = "Failed to download avatar image for { " + details + " }.";
                                    // The error is recorded on the handle instead of being
                                    // rethrown, so one broken avatar does not stop the others or
                                    // fail Task.WhenAll.
                                    realmSynchronizationContext.SynchronizationHandle.AddSynchronizationExceptions(new SynchronizationException[] { new FailedToDownloadAvatarException(errorMessage, error) });
                                }
                            });
            }));
        }

        #endregion
    }
}
