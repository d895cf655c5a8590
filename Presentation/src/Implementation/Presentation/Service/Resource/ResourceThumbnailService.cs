/*
 * Generates thumbnails for image and video resources, writes each one to a temp file, and caches
 * those temp files under a key built from the current project, the logged-in user, the resource id
 * and the thumbnail size. GenerateThumbnailAsync clears any cached entry for that key and copies
 * the resource stream to a temp file. It then picks image downsampling or the file thumbnail
 * service by format, caches the result with a sliding expiration and opens it for reading.
 * TryGetExistingThumbnail serves later reads from that cache. Evicted entries dispose their temp
 * file, and a semaphore limits how many image downsamplings run at once.
 */
namespace Presentation.Implementation.Presentation.Service.Resource
{
    using global::Business.Contract.Model.Resource;
    using global::Common.Caching.Contract;
    using global::Common.Contract.Logger;
    using System;
    using global::Presentation.Contract.Manager;
    using System.Drawing;
    using global::Presentation.Contract.Service.Resource;
    using System.Threading.Tasks;
    using global::Common.Extension;
    using System.IO;
    using Common;
    using global::Common.Contract;
    using System.Threading;
    using global::ApplicationService.Contract.File;
    using global::ApplicationService.Contract.Media;
    using EntitySynchronizer.Contract.Entity;

    /// <summary>
    /// Provides methods for generating thumbnails based on project resources.
    /// </summary>
    public partial class ResourceThumbnailService : IResourceThumbnailService
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Cached temp files are disposed when their entry is evicted, so the cache decides how
        /// long a thumbnail file lives.
        /// </summary>
        private readonly ICache<ITempFile> _thumbnailCache;
        private readonly IProjectManager _projectManager;
        private readonly IUserManager _userManager;
        private readonly IFileService _fileService;
        private readonly Options _options;
        /// <summary>
        /// Only the image path waits on this semaphore; the file thumbnail path is not throttled.
        /// </summary>
        private readonly SemaphoreSlim _thumbnailGenerationSemaphore;
        private readonly IFileThumbnailService _fileThumbnailService;
        private readonly IImageService _imageService;

        public ResourceThumbnailService(ILogger logger, IProjectManager projectManager, IUserManager userManager, ICache<ITempFile> thumbnailCache, IFileService fileService, IFileThumbnailService fileThumbnailService, IImageService imageService, Options? options = null)
        {
            logger.AssertNotNull(nameof(logger));
            projectManager.AssertNotNull(nameof(projectManager));
            userManager.AssertNotNull(nameof(userManager));
            thumbnailCache.AssertNotNull(nameof(thumbnailCache));
            fileService.AssertNotNull(nameof(fileService));
            fileThumbnailService.AssertNotNull(nameof(fileThumbnailService));
            imageService.AssertNotNull(nameof(imageService));
            _logger = logger;
            _projectManager = projectManager;
            _userManager = userManager;
            _thumbnailCache = thumbnailCache;
            _fileService = fileService;
            _fileThumbnailService = fileThumbnailService;
            _imageService = imageService;
            // A null options argument gives the defaults: 500x500, 30 seconds of caching and 10
            // concurrent generations.
            _options = options ?? Options.Default();
            // The count from ConcurrentGeneration becomes the initial number of free slots. A
            // negative value makes SemaphoreSlim throw, and zero leaves no slot for image
            // generation.
            _thumbnailGenerationSemaphore = new SemaphoreSlim(_options.ConcurrentGeneration);
        }

        public bool CanGenerateThumbnail(IResource resource)
        {
            return resource.FileFormatType.IsImage() || resource.FileFormatType.IsVideo();
        }

        public async Task<Stream> GenerateThumbnailAsync(IResource resource, Stream resourceStream, ThumbnailOptions? options = null)
        {
            var cacheKey = GetCacheKey(resource, options);

            // GetOrCreate only runs its factory when the key is absent, so without this removal an
            // earlier cached file would stay in place of the new one.
            _thumbnailCache.Remove(cacheKey);

            // The copy of the source is disposed when this block ends, but the thumbnail temp file
            // is not, because the cache owns it.
            using (var resourceTempFile = await _fileService.CreateTempFileFromStreamAsync(resourceStream, () => $"TEMP_Thumb_{resource.Id}_{Guid.NewGuid()}"))
            {
                // Every format that is not an image goes to the file thumbnail service, whether or
                // not CanGenerateThumbnail accepts it.
                var thumbnailTempFile = resource.FileFormatType.IsImage() ? await GenerateImageThumbnailAsync(resource, resourceTempFile, options) : await GenerateFileThumbnailAsync(resource, resourceTempFile, options);

                _thumbnailCache.GetOrCreate(cacheKey, cacheEntry =>
                {
                    cacheEntry.SetEvictionCallback(OnCacheEntryEvicted);
                    // Each access to the entry restarts the expiry window, so by default it is
                    // evicted 30 seconds after the last use.
                    cacheEntry.SlidingExpiration = _options.CachingDuration;
                    return thumbnailTempFile;
                });

                // FileShare.Read lets several callers read the same cached thumbnail at once.
                return File.Open(thumbnailTempFile.FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
        }

        public bool TryGetExistingThumbnail(IResource resource, out Stream stream, ThumbnailOptions? options = null)
        {
            var cacheKey = GetCacheKey(resource, options);

            if (_thumbnailCache.TryGetValue(cacheKey, out var tempFile))
            {
                // A cached entry can point at a file that no longer exists; in that case the stale
                // entry is removed and the call reports a miss.
                if (File.Exists(tempFile.FilePath))
                {
                    stream = File.Open(tempFile.FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    return true;
                }

                _thumbnailCache.Remove(cacheKey);
            }

            stream = null;
            return false;
        }

        private string GetCacheKey(IResource resource, ThumbnailOptions? thumbnailOptions)
        {
            // For project "p1", user "u1", resource "r9" and no options, the key is
            // "Thumb_p1_u1_r9_500_500". A missing project gives "Thumb__u1_r9_500_500".
            var currentProjectId = _projectManager.CurrentProject?.Id;
            var currentUserId = _userManager.LoggedInUser?.Id;
            var resourceId = resource?.Id;
            var thumbnailSize = thumbnailOptions?.Size ?? _options.ThumbnailSize;

            return $"Thumb_{currentProjectId}_{currentUserId}_{resourceId}_{thumbnailSize.Width}_{thumbnailSize.Height}";
        }

        /// <summary>
        /// Builds the same string as GetCacheKey; it is passed to CreateTempFileFromStreamAsync as
        /// the name for the thumbnail temp file.
        /// </summary>
        private string GetThumbnailFilePath(IResource resource, ThumbnailOptions? thumbnailOptions)
        {
            var currentProjectId = _projectManager.CurrentProject?.Id;
            var currentUserId = _userManager.LoggedInUser?.Id;
            var resourceId = resource?.Id;
            var thumbnailSize = thumbnailOptions?.Size ?? _options.ThumbnailSize;

            return $"Thumb_{currentProjectId}_{currentUserId}_{resourceId}_{thumbnailSize.Width}_{thumbnailSize.Height}";
        }

        private void OnCacheEntryEvicted(ICacheEntry<ITempFile> cacheEntry)
        {
            _logger.Debug($"Cached thumbnail removed {cacheEntry.Key}");
            // The null check covers entries whose value was never set.
            cacheEntry.Value?.Dispose();
        }

        private Task<ITempFile> GenerateFileThumbnailAsync(IResource resource, ITempFile resourceTempFile, ThumbnailOptions? thumbnailOptions)
        {
            // Runs on the thread pool; the generated stream is disposed once its contents are in
            // the temp file.
            return Task.Run(async () =>
            {
                using (var stream = await _fileThumbnailService.GenerateThumbnailAsync(resourceTempFile.FilePath, thumbnailOptions?.Size ?? _options.ThumbnailSize, resource.FileFormatType))
                {
                    return await _fileService.CreateTempFileFromStreamAsync(stream, () => GetThumbnailFilePath(resource, thumbnailOptions));
                }
            });
        }

        private Task<ITempFile> GenerateImageThumbnailAsync(IResource resource, ITempFile resourceTempFile, ThumbnailOptions? thumbnailOptions)
        {
            return Task.Run(async () =>
            {
                // The slot is taken inside the task and released in finally, so a failing
                // downsample still frees it.
                await _thumbnailGenerationSemaphore.WaitAsync();

                try
                {
                    using (var fileStream = File.OpenRead(resourceTempFile.FilePath))
                    {
                        var desiredSize = thumbnailOptions?.Size ?? _options.ThumbnailSize;
                        // Only the smaller side of the target is passed: for 500x300 the
                        // downsample target is 300. Output defaults to PNG at quality 75.
                        var imageStream = _imageService.Downsample(fileStream, Math.Min(desiredSize.Width, desiredSize.Height), thumbnailOptions?.ThumbnailFormatType ?? FileFormatType.Png, quality: 75);

                        return await _fileService.CreateTempFileFromStreamAsync(imageStream, () => GetThumbnailFilePath(resource, thumbnailOptions));
                    }
                }
                finally
                {
                    _thumbnailGenerationSemaphore.Release();
                }
            });
        }

        /// <summary>
        /// Private setters mean values are set only through the constructor or From.
        /// </summary>
        public struct Options
        {
            public Options(Size thumbnailSize, TimeSpan cachingDuration, int concurrentGeneration)
            {
                ThumbnailSize = thumbnailSize;
                CachingDuration = cachingDuration;
                ConcurrentGeneration = concurrentGeneration;
            }

            public int ConcurrentGeneration { get; private set; }

            public Size ThumbnailSize { get; private set; }

            public TimeSpan CachingDuration { get; private set; }

            public static Options Default()
            {
                return From();
            }

            /// <summary>
            /// Each null argument falls back separately: From(concurrentGeneration: 4) yields
            /// 500x500, 30 seconds and 4 slots.
            /// </summary>
            public static Options From(int? concurrentGeneration = null, Size? thumbnailSize = null, TimeSpan? cachingDuration = null)
            {
                return new Options(
                    thumbnailSize: thumbnailSize ?? new Size(500, 500),
                    cachingDuration: cachingDuration ?? TimeSpan.FromSeconds(30),
                    concurrentGeneration: concurrentGeneration ?? 10);
            }
        }
    }
}
