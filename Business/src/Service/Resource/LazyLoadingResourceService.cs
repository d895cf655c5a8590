using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Model.User;
using Business.Contract.Model.Project;
using Business.Contract.Service.Authentication;
using Business.Contract.Service.Resource;
using Business.Contract.Service.Project.Synchronization;
using Common.Caching.Contract;
using Common.Http.Contract;
using Common.Extension;
using Common.Contract.Logger;
using Business.Extension;
using System;
using EntitySynchronizer.Contract.Entity;
using System.IO;

namespace Business.Service.Resource
{
	/// <summary>
	/// Lazy loading resource service.
	/// Decorates the <see cref="IResourceService"/> and apply lazy loading if resource <see cref="IResourceDescription"/>
	/// is download only.
	/// </summary>
	internal class LazyLoadingResourceService : ILazyLoadingResourceService
	{
		private readonly ILogger _logger;
		private readonly IResourceService _innerResourceService;
		private readonly IResourceDescriptionUriProvider _resourceDescriptionUriProvider;
		private readonly IAuthenticationService _authenticationService;
		private readonly IDocumentDownloaderService _documentDownloaderService;
		private readonly IProjectSynchronizationService _projectSynchronizationService;
		private readonly ICache<ProjectSynchronizationMode?> _projectSynchronizationModeCache;

		/// <summary>
		/// Holds an entry only while a lazy load for that key is running. Every access locks on the
		/// dictionary itself.
		/// </summary>
		private readonly IDictionary<string, SemaphoreSlim> _downloadInProgressSempahoreSlimMapping;
		/// <summary>
		/// Number of lazy loads using each semaphore entry; guarded by the lock on
		/// <see cref="_downloadInProgressSempahoreSlimMapping"/>.
		/// </summary>
		private readonly IDictionary<string, int> _downloadInProgressUsageCount = new Dictionary<string, int>();
		/// <summary>
		/// Set after an authentication failure and cleared on each AuthenticationSucessful
		/// notification, so downloads resume after the next login.
		/// </summary>
		private bool _lazyLoadingIsSuspended;

		public LazyLoadingResourceService(
			ILogger logger,
			IResourceService innerResourceService,
			IResourceDescriptionUriProvider resourceDescriptionUriProvider,
			IAuthenticationService authenticationService,
			IDocumentDownloaderService documentDownloaderService,
			IProjectSynchronizationService projectSynchronizationService,
			ICache<ProjectSynchronizationMode?> projectSynchronizationModeCache
			)
		{
			logger.AssertNotNull(nameof(logger));
			innerResourceService.AssertNotNull(nameof(innerResourceService));
			resourceDescriptionUriProvider.AssertNotNull(nameof(resourceDescriptionUriProvider));
			authenticationService.AssertNotNull(nameof(authenticationService));
			documentDownloaderService.AssertNotNull(nameof(documentDownloaderService));
			projectSynchronizationService.AssertNotNull(nameof(projectSynchronizationService));
			projectSynchronizationModeCache.AssertNotNull(nameof(projectSynchronizationModeCache));

			_logger = logger;
			_innerResourceService = innerResourceService;
			_resourceDescriptionUriProvider = resourceDescriptionUriProvider;
			_authenticationService = authenticationService;
			_documentDownloaderService = documentDownloaderService;
			_projectSynchronizationService = projectSynchronizationService;
			_projectSynchronizationModeCache = projectSynchronizationModeCache;
			_downloadInProgressSempahoreSlimMapping = new Dictionary<string, SemaphoreSlim>();
			// The subscription lives as long as this service, so any successful login lifts the
			// suspension.
			_authenticationService.AuthenticationSucessful.Subscribe(a =>
			{
				_lazyLoadingIsSuspended = false;
			});
		}

		/// <summary>
		/// Gets a value indicating whether resource can be lazy loaded.
		/// Lazy loading is applicable for any project synchronization mode other than <see cref="ProjectSynchronizationMode.OfflineMode"/>.
		/// </summary>
		/// <returns><c>true</c>, if the project has a synchronization mode other than <see cref="ProjectSynchronizationMode.OfflineMode"/>, <c>false</c> otherwise.</returns>
		/// <param name="resourceDescription">Resource description.</param>
		public async Task<bool> CanLazyLoadAsync(IResourceDescription resourceDescription)
		{
			// Resources with no project are never lazy loaded.
			if (resourceDescription.Project == null)
			{
				return false;
			}

			// The mode is cached per project id, so the synchronization options are fetched at
			// most once per cache entry. Missing options give a null mode.
			var projectSynchronizationMode = await _projectSynchronizationModeCache.GetOrCreateAsync(resourceDescription.Project.Id, async r =>
			{
				var options = await _projectSynchronizationService.GetProjectSynchronizationOptionsAsync(resourceDescription.Project);

				return options?.SynchronizationMode;
			});

			// Both a null mode and OfflineMode mean the resource is not downloaded on demand.
			return projectSynchronizationMode != null
				&& projectSynchronizationMode != ProjectSynchronizationMode.OfflineMode;
		}

		/// <summary>
		/// Delete app scope resources.
		/// </summary>
		/// <returns>The app scope resources async.</returns>
		public Task DeleteAppScopeResourcesAsync()
		{
			return _innerResourceService.DeleteAppScopeResourcesAsync();
		}

		/// <summary>
		/// Deletes project scope resources.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="project">Project.</param>
		public void DeleteProjectScopeResources(IUser user, IProject project)
		{
			_innerResourceService.DeleteProjectScopeResources(user, project);
		}

		/// <summary>
		/// Deletes project scope resources async.
		/// </summary>
		/// <returns>The project scope resources async.</returns>
		/// <param name="user">User.</param>
		/// <param name="project">Project.</param>
		public Task DeleteProjectScopeResourcesAsync(IUser user, IProject project)
		{
			return _innerResourceService.DeleteProjectScopeResourcesAsync(user, project);
		}

		/// <summary>
		/// Deletes the resource async.
		/// </summary>
		/// <returns>Whether the file has been successfully deleted.</returns>
		/// <param name="resourceDescription">Resource.</param>
		public Task<bool> DeleteResourceAsync(IResourceDescription resourceDescription)
		{
			return _innerResourceService.DeleteResourceAsync(resourceDescription);
		}

		/// <summary>
		/// Deletes the user scope resources async.
		/// </summary>
		/// <returns>The user scope resources async.</returns>
		/// <param name="user">User.</param>
		public Task DeleteUserScopeResourcesAsync(IUser user)
		{
			return _innerResourceService.DeleteUserScopeResourcesAsync(user);
		}

		/// <summary>
		/// Whether the resource exisis on the device.
		/// </summary>
		/// <returns><c>true</c>, if exists, <c>false</c> otherwise.</returns>
		/// <param name="resourceDescription">Resource description.</param>
		public bool Exists(IResourceDescription resourceDescription)
		{
			return _innerResourceService.Exists(resourceDescription);
		}

		/// <summary>
		/// Gets the resource stream async.
		/// </summary>
		/// <returns>The resource stream async.</returns>
		/// <param name="resourceDescription">Resource.</param>
		public async Task<Stream> GetResourceStreamAsync(
			IResourceDescription resourceDescription,
			AccessMode accessMode = AccessMode.Read
			)
		{
			// Only reads of resources missing on the device qualify. The short-circuit skips the
			// mode lookup when the file already exists.
			var lazyLoadingEnabled = accessMode == AccessMode.Read && !_innerResourceService.Exists(resourceDescription) && await CanLazyLoadAsync(resourceDescription);
			if (lazyLoadingEnabled)
			{
				_logger.Debug($"Lazy loading resource [Type: {resourceDescription.ResourceType}] [Id: {resourceDescription.ResourceId}]");

				await LazyLoadAndPersistAsync(resourceDescription);
			}

			// If a download for the same key is still running, wait for it to finish before
			// opening, so the read does not start while the file is being written.
			var resourceCacheKey = GetResourceDownloadKey(resourceDescription);
			SemaphoreSlim resourceDownloadSemaphore = null;
			lock (_downloadInProgressSempahoreSlimMapping)
			{
				_downloadInProgressSempahoreSlimMapping.TryGetValue(resourceCacheKey, out resourceDownloadSemaphore);
			}

			if (resourceDownloadSemaphore != null)
			{
				await resourceDownloadSemaphore.WaitAsync();
				// Released straight away because this caller only waits; holding the semaphore
				// would block the next waiter.
				resourceDownloadSemaphore.Release();
			}

			return await _innerResourceService.GetResourceStreamAsync(resourceDescription, accessMode);
		}

		private async Task LazyLoadAndPersistAsync(
			IResourceDescription resourceDescription)
		{
			var resourceCacheKey = GetResourceDownloadKey(resourceDescription);

			SemaphoreSlim lazyLoadSemaphore = null;
			lock (_downloadInProgressSempahoreSlimMapping)
			{
				if (!_downloadInProgressSempahoreSlimMapping.TryGetValue(resourceCacheKey, out lazyLoadSemaphore))
				{
					lazyLoadSemaphore = new SemaphoreSlim(1);
					_downloadInProgressSempahoreSlimMapping.Add(resourceCacheKey, lazyLoadSemaphore);
				}
				_downloadInProgressUsageCount.TryGetValue(resourceCacheKey, out var usageCount);
				_downloadInProgressUsageCount[resourceCacheKey] = usageCount + 1;
			}

			try
			{
				// Acquired inside try, so the finally block always runs Release and removes the
				// entry once no other lazy load uses it, on success, early return or exception alike.
				await lazyLoadSemaphore.WaitAsync();

				// Checked again after acquiring, because a concurrent caller may have finished the
				// same download meanwhile.
				if (_innerResourceService.Exists(resourceDescription))
				{
					return;
				}

				// While suspended, the call fails without a network attempt until authentication
				// succeeds again.
				if (_lazyLoadingIsSuspended)
				{
					throw new Exception("Lazy loading suspended due to authorization falure");
				}

				try
				{
					var resourceUri = await _resourceDescriptionUriProvider.GetDownloadUriAsync(resourceDescription);
					// The stream factory blocks synchronously on opening the write stream, because
					// the downloader expects a synchronous factory.
					await _documentDownloaderService.DownloadDocument(resourceUri, () => _innerResourceService.GetResourceStreamAsync(resourceDescription, AccessMode.Write).GetAwaiter().GetResult(), null, true).Task;
				}
				catch (Exception ex) when (ex.IsAuthenticationException())
				{
					// The flag is set before rethrowing, so later calls fail fast at the
					// suspension check.
					_lazyLoadingIsSuspended = true;
					throw ex;
				}
			}
			finally
			{
				lock (_downloadInProgressSempahoreSlimMapping)
				{
					var remaining = _downloadInProgressUsageCount[resourceCacheKey] - 1;
					if (remaining == 0)
					{
						_downloadInProgressUsageCount.Remove(resourceCacheKey);
						_downloadInProgressSempahoreSlimMapping.Remove(resourceCacheKey);
					}
					else
					{
						_downloadInProgressUsageCount[resourceCacheKey] = remaining;
					}
				}

				lazyLoadSemaphore.Release();
			}
		}

		private string GetResourceDownloadKey(IResourceDescription resourceDescription)
		{
			// string.Join turns a null project id into an empty part. Example: project "P1",
			// resource id "42" gives "P1-<type>-42"; with no project it gives "-<type>-42".
			return string.Join("-",
				resourceDescription.Project?.Id, resourceDescription.ResourceType.ToString(), resourceDescription.ResourceId);
		}
	}
}
