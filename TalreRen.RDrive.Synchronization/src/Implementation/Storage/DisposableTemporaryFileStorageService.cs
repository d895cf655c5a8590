/*
 * Hands out file paths under a root temporary folder, creating each parent directory on demand.
 * Every path handed out is recorded in a concurrent queue so that Dispose deletes those files.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using TalreRen.RDrive.Synchronization.Contract.Storage;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.Storage
{
    internal class DisposableTemporaryFileStorageService : ITemporaryFileStorageService, IDisposable
    {
        private readonly string               _rootTempFolder;
        private          bool                 _disposedValue;
        private          ConcurrentQueue<string>? _temporaryPathes;

        public DisposableTemporaryFileStorageService(string rootTempFolder)
        {
            rootTempFolder.AssertNotNull(nameof(rootTempFolder));
            _rootTempFolder  = rootTempFolder;
            _temporaryPathes = new ConcurrentQueue<string>();
        }

        public string GetTemporaryFilePath(string relativeFilePath)
        {
            // No paths are handed out after disposal, since a path recorded now would never be
            // deleted.
            if (_disposedValue) throw new ObjectDisposedException(string.Empty);
            string path = Path.Combine(_rootTempFolder, relativeFilePath);
            string dir  = new FileInfo(path).Directory!.FullName;
            if(!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            _temporaryPathes!.Enqueue(path);
            return path;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Only the files are deleted; the directories created by GetTemporaryFilePath
                    // stay. A path handed out twice is queued twice, and the second delete finds
                    // nothing to remove.
                    foreach (string i in _temporaryPathes!)
                    {
                        File.Delete(i);
                    }
                }

                _disposedValue = true;
            }
        }

        ~DisposableTemporaryFileStorageService()
        {
            // The finalizer path only marks the object as disposed. No files are deleted without
            // an explicit Dispose call.
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
