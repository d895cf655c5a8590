// Stands in for a Xamarin.Forms platform's app store: files under one folder in the temp directory.
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Headless
{
    public class HeadlessIsolatedStorageFile : IIsolatedStorageFile
    {
        /// <summary>
        /// Every app on the host shares this one temp folder, whereas the platforms give each app
        /// its own isolated store.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "Xamarin.Forms.Headless");

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(FullPath(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(FullPath(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(FullPath(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(FullPath(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            var fullPath = FullPath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            return Task.FromResult<Stream>(new FileStream(fullPath, mode, access, share));
        }

        private static string FullPath(string path) => Path.Combine(Root, path);
    }
}
