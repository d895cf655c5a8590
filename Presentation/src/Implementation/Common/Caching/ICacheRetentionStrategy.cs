/*
 * Cache cleanup contract. Implementations are told of each cached-file access, decide from a set
 * of file paths whether cleanup is due, and return a path sequence from CleanUpCache.
 */
namespace Presentation.Implementation.Common.Caching
{
    using System.Collections.Generic;

    public interface ICacheRetentionStrategy
    {
        void OnCachedFileAccessed(string filePath);

        bool ShouldCleanUpCache(IEnumerable<string> filePathes);

        IEnumerable<string> CleanUpCache(IEnumerable<string> filePathes);
    }
}
