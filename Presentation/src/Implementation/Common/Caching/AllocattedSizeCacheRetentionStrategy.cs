/*
 * Evicts cached files by least recent access once their combined size exceeds an allocated limit.
 * It keeps an in-memory record of each file's last access time and its size when first recorded.
 * Files it has never recorded are treated as the oldest and go first. Callers check
 * ShouldCleanUpCache, then call CleanUpCache with the same file list; OnCachedFileAccessed
 * refreshes access times in between.
 */
using Common.Caching.Contract;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Presentation.Implementation.Common.Caching
{
    /// <summary>
    /// Represents an Retention strategy base on configured max cache size.
    /// </summary>
    public class AllocattedSizeCacheRetentionStrategy : ICacheRetentionStrategy
    {
        private readonly ulong _allocatedCacheSize;

        /// <summary>
        /// Keyed by the full file path. Entries are added on first access or during cleanup, and
        /// removed when their file is deleted.
        /// </summary>
        private readonly IDictionary<string, CacheEntryInfo> _cachingInfo;

        /// <summary>
        /// Initializes a new instance of <see cref="Presentation.Implementation.Common.Caching.AllocattedSizeCacheRetentionStrategy"/>.
        /// </summary>
        public AllocattedSizeCacheRetentionStrategy(ulong allocatedCacheSize)
        {
            _allocatedCacheSize = allocatedCacheSize;

            _cachingInfo = new Dictionary<string, CacheEntryInfo>();
        }

        /// <inheritdoc/>
        public IEnumerable<string> CleanUpCache(IEnumerable<string> filePathes)
        {
            var spaceThatNeedToBeReclaimed = CalculateSpaceThatNeedToBeReclaimed(filePathes);

            if (spaceThatNeedToBeReclaimed <= 0)
            {
                return Enumerable.Empty<string>();
            }

            // Unrecorded files get DateTime.MinValue, so they sort ahead of every accessed file
            // and are evicted first.
            var notRecorded = filePathes.Where(p => !_cachingInfo.ContainsKey(p)).ToList();

            foreach (var pathNotRecorded in notRecorded)
            {
                AddCachingInfo(pathNotRecorded, DateTime.MinValue);
            }

            // Only records for the paths passed in take part, ordered oldest access first.
            var orderedFilePathes = _cachingInfo.Where(kvp => filePathes.Contains(kvp.Key)).OrderBy(kvp => kvp.Value.LastAccessedTime).ToList();

            var deletedSize = 0ul;

            var deletedFiles = new List<string>();

            var index = 0;

            // Example: a limit of 100 and a total of 130 need 30 reclaimed. Deleting a 20-byte
            // file and then a 15-byte file reaches 35 ≥ 30 and stops. Running out of entries also
            // ends the loop.
            while (deletedSize < spaceThatNeedToBeReclaimed && index < orderedFilePathes.Count)
            {
                var entryToBeDelete = orderedFilePathes[index++];

                deletedFiles.Add(entryToBeDelete.Key);

                File.Delete(entryToBeDelete.Key);

                _cachingInfo.Remove(entryToBeDelete.Key);

                // Counts the size stored when the entry was recorded, not the file's current
                // length.
                deletedSize += entryToBeDelete.Value.FileSize;
            }

            return deletedFiles;
        }

        /// <inheritdoc/>
        public void OnCachedFileAccessed(string filePath)
        {
            // An existing entry only gets its time refreshed; its recorded size is kept.
            if (_cachingInfo.TryGetValue(
                filePath,
                out var info))
            {
                info.LastAccessedTime = DateTime.Now;
            }
            else
            {
                AddCachingInfo(filePath);
            }
        }

        /// <inheritdoc/>
        public bool ShouldCleanUpCache(IEnumerable<string> filePathes)
        {
            return CalculateSpaceThatNeedToBeReclaimed(filePathes) > 0;
        }

        /// <summary>
        /// Calculate the space that need to be reclaimed to receive the space requirement. Return 0 if no space need to be reclaimed.
        /// </summary>
        private ulong CalculateSpaceThatNeedToBeReclaimed(IEnumerable<string> filePathes)
        {
            // Sums the current on-disk length of every path, so each path must name an existing
            // file for FileInfo.Length to succeed.
            var totalSize = filePathes.Aggregate(0L, (acc, p) => { return acc + new FileInfo(p).Length; });

            // A total equal to the limit returns 0, so cleanup starts only when the total is
            // strictly above the limit.
            if ((ulong)totalSize < _allocatedCacheSize)
            {
                return 0;
            }

            return (ulong)totalSize - _allocatedCacheSize;
        }

        private void AddCachingInfo(string filePath, DateTime? lastAccessedTime = null)
        {
            _cachingInfo.Add(filePath, new CacheEntryInfo()
            {
                LastAccessedTime = lastAccessedTime ?? DateTime.Now,
                FileSize = (ulong)new FileInfo(filePath).Length
            });
        }

        private class CacheEntryInfo
        {
            public DateTime LastAccessedTime { get; set; }
            public ulong FileSize { get; set; }
        }
    }
}
