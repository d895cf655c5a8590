// Stands in for Android.OS.FileObserver: a watch on a folder (a file system watcher) telling of the files
// created, moved in and deleted there, once watching has started.
using System;
using System.IO;

namespace Android.OS
{
    public abstract partial class FileObserver : Java.Lang.Object
    {
        private readonly FileSystemWatcher _watcher;
        private readonly FileObserverEvents _mask;

        [Obsolete]
        protected FileObserver(string path, FileObserverEvents mask)
        {
            _mask = mask;
            _watcher = new FileSystemWatcher(path);
            // Only creations, deletions and renames are raised here; Android's FileObserver also
            // reports events such as Modify, Access and CloseWrite.
            _watcher.Created += (_, e) => Tell(FileObserverEvents.Create, e.Name);
            _watcher.Deleted += (_, e) => Tell(FileObserverEvents.Delete, e.Name);
            _watcher.Renamed += (_, e) =>
            {
                Tell(FileObserverEvents.MovedFrom, e.OldName);
                Tell(FileObserverEvents.MovedTo, e.Name);
            };
        }

#pragma warning disable CS0612
        protected FileObserver(Java.IO.File file, FileObserverEvents mask) : this(file.Path, mask)
#pragma warning restore CS0612
        {
        }

        public abstract void OnEvent(FileObserverEvents e, string path);

        public void StartWatching() => _watcher.EnableRaisingEvents = true;

        public void StopWatching() => _watcher.EnableRaisingEvents = false;

        private void Tell(FileObserverEvents e, string path)
        {
            if ((_mask & e) != 0)
            {
                OnEvent(e, path);
            }
        }
    }

    [Flags]
    public enum FileObserverEvents
    {
        Create = 256,
        Delete = 512,
        MovedFrom = 64,
        MovedTo = 128
    }
}
