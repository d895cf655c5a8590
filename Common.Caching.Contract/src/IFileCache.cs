using System;
using System.IO;
using System.Threading.Tasks;

namespace Common.Caching.Contract
{
    /// <summary>
    /// Keeps streams as files under string keys.
    /// </summary>
    public interface IFileCache
    {
        /// <summary>
        /// Returns the stream kept under the key, or keeps and returns the one the factory makes.
        /// </summary>
        Stream GetOrCreate(string key, Func<string, Stream> factory, bool autoDisposeInputStream = true);

        /// <summary>
        /// Like <see cref="GetOrCreate"/>, with a factory that runs asynchronously.
        /// </summary>
        Task<Stream> GetOrCreateAsync(string key, Func<string, Task<Stream>> factory, bool autoDisposeInputStream = true);

        /// <summary>
        /// Removes the file kept under the key, if any.
        /// </summary>
        void Remove(string key);

        /// <summary>
        /// Writes the stream under the key and returns a stream that reads it back; the input is
        /// disposed unless <paramref name="autoDisposeInputStream"/> is false.
        /// </summary>
        Stream Set(string key, Stream value, bool autoDisposeInputStream = true);

        /// <summary>
        /// Opens the stream kept under the key, if any.
        /// </summary>
        bool TryGetValue(string key, out Stream value);
    }
}
