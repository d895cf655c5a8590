// Stands in for Android.OS.StatFs: the sizes of the host drive holding the path.
using System.IO;

namespace Android.OS
{
    public partial class StatFs : Java.Lang.Object
    {
        /// <summary>
        /// The block size is fixed here; Android's StatFs reports the file system's own.
        /// </summary>
        private const int _blockSize = 4096;
        private readonly DriveInfo _drive;

        public StatFs(string path)
        {
            _drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path)));
        }

        public int BlockSize => _blockSize;

        public long BlockSizeLong => _blockSize;

        public int AvailableBlocks => (int)AvailableBlocksLong;

        public long AvailableBlocksLong => _drive.AvailableFreeSpace / _blockSize;

        public int BlockCount => (int)BlockCountLong;

        public long BlockCountLong => _drive.TotalSize / _blockSize;
    }
}
