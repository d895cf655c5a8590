/*
 * Caches streams as files, one per key, under a root directory that defaults to a FileCache folder
 * in the system temp path. Reads open the key's file and report the access to the retention
 * strategy. Writes first let the strategy evict files, then copy the input stream to the key's
 * file and return a fresh read stream over it. Every returned stream is a new file stream that the
 * caller must dispose.
 */
using Common.Caching.Contract;
using Common.Extension;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Presentation.Implementation.Common.Caching
{
    /// <summary>
    /// Represents a file cache implementation.
    /// </summary>
    public class FileCache : IFileCache
    {
        private readonly ICacheRetentionStrategy _cacheRetentionStrategy;

        private readonly Lazy<string> _lazyCacheRootDirectory;

        /// <summary>
        /// Initializes a new instance of <see cref="Presentation.Implementation.Common.Caching.FileCache"/>.
        /// </summary>
        public FileCache(ICacheRetentionStrategy cacheRetentionStrategy, string cacheRootDirectory = null)
        {
            cacheRetentionStrategy.AssertNotNull(nameof(cacheRetentionStrategy));

            _cacheRetentionStrategy = cacheRetentionStrategy;

            // Lazy defers choosing and creating the root directory until the first path lookup.
            // CreateDirectory does nothing when the folder already exists.
            _lazyCacheRootDirectory = new Lazy<string>(() =>
            {
                var tempCacheRootFolder = cacheRootDirectory ?? Path.Combine(Path.GetTempPath(), nameof(FileCache));

                Directory.CreateDirectory(tempCacheRootFolder);

                return tempCacheRootFolder;
            });
        }

        /// <inheritdoc/>
        public Stream GetOrCreate(string key, Func<string, Stream> factory, bool autoDisposeInputStream = true)
        {
            // On a hit the factory is never called and the cached file is returned.
            if (TryGetValue(key, out var stream))
            {
                return stream;
            }

            var newStreamFromFactory = factory.Invoke(key);

            // The factory's stream is copied to disk, and with autoDisposeInputStream true the
            // cache disposes it.
            return Set(key, newStreamFromFactory, autoDisposeInputStream);
        }

        /// <inheritdoc/>
        public async Task<Stream> GetOrCreateAsync(string key, Func<string, Task<Stream>> factory, bool autoDisposeInputStream = true)
        {
            if (TryGetValue(key, out var stream))
            {
                return stream;
            }

            var newStreamFromFactory = await factory.Invoke(key);

            return Set(key, newStreamFromFactory, autoDisposeInputStream);
        }

        /// <inheritdoc/>
        public void Remove(string key)
        {
            var filePath = GetFilePath(key);

            // Removing a key with no file is a no-op.
            if (!File.Exists(filePath))
            {
                return;
            }

            File.Delete(filePath);
        }

        /// <inheritdoc/>
        public Stream Set(string key, Stream value, bool autoDisposeInputStream = true)
        {
            try
            {
                // Cleanup measures only the files already on disk, so the content being written is
                // not counted against the limit in this pass.
                CleanCacheIfNeeded();

                var filePath = GetFilePath(key);

                // File.Create truncates, so overwriting an existing key with shorter content
                // leaves no old trailing bytes.
                using (var fileStream = File.Create(filePath))
                {
                    value.CopyTo(fileStream);
                }

                // Returns a new read stream positioned at the start of the just-written file.
                return File.OpenRead(filePath);
            }
            finally
            {
                // Runs even when cleanup or the copy throws, so an owned input stream is always
                // released.
                if (autoDisposeInputStream)
                {
                    value.Dispose();
                }
            }
        }

        /// <inheritdoc/>
        public bool TryGetValue(string key, out Stream value)
        {
            var filePath = GetFilePath(key);

            if (!File.Exists(filePath))
            {
                value = null;

                return false;
            }

            // The access is reported before the stream is opened, so a successful hit always moves
            // the file to most recently used.
            _cacheRetentionStrategy.OnCachedFileAccessed(filePath);

            value = File.OpenRead(filePath);

            return true;
        }

        private string GetFilePath(string key)
        {
            // The key is used as a file name relative to the root directory.
            return Path.Combine(_lazyCacheRootDirectory.Value, key);
        }

        private void CleanCacheIfNeeded()
        {
            // Lists only files directly in the root, not in subfolders.
            var filePathes = Directory.GetFiles(_lazyCacheRootDirectory.Value);

            if (_cacheRetentionStrategy.ShouldCleanUpCache(filePathes))
            {
                _cacheRetentionStrategy.CleanUpCache(filePathes);
            }
        }
    }
}
