// Stands in for Java.IO.File: a path on the host's file system.
namespace Java.IO
{
    /// <summary>
    /// Stands in for Java.IO.FileInputStream: a file read from its start.
    /// </summary>
    public partial class FileInputStream : Java.Lang.Object
    {
        private readonly System.IO.FileStream _stream;

        public FileInputStream(string name)
        {
            _stream = System.IO.File.OpenRead(name);
        }

        public int Read(byte[] b, int off, int len)
        {
            var read = _stream.Read(b, off, len);
            return read == 0 ? -1 : read;
        }

        protected override void Dispose(bool disposing)
        {
            _stream.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Stands in for Java.IO.FileOutputStream: a file written from its start.
    /// </summary>
    public partial class FileOutputStream : Java.Lang.Object
    {
        private readonly System.IO.FileStream _stream;

        public FileOutputStream(File file)
        {
            _stream = System.IO.File.Create(file.Path);
        }

        public void Write(byte[] b, int off, int len) => _stream.Write(b, off, len);

        protected override void Dispose(bool disposing)
        {
            _stream.Dispose();
            base.Dispose(disposing);
        }
    }

    public partial class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            Path = pathname;
        }

        public File(File parent, string child)
            : this(parent == null ? child : System.IO.Path.Combine(parent.Path, child))
        {
        }

        public File(string parent, string child)
            : this(parent == null ? child : System.IO.Path.Combine(parent, child))
        {
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public string Name => System.IO.Path.GetFileName(Path);

        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);

        public bool IsDirectory => System.IO.Directory.Exists(Path);

        public bool Mkdirs()
        {
            if (Exists())
            {
                return false;
            }
            System.IO.Directory.CreateDirectory(Path);
            return true;
        }

        public bool Delete()
        {
            if (System.IO.Directory.Exists(Path))
            {
                // Directory.Delete throws an IOException for a directory that is not empty, while
                // Java's File.delete returns false.
                System.IO.Directory.Delete(Path);
                return true;
            }
            if (!System.IO.File.Exists(Path))
            {
                return false;
            }
            System.IO.File.Delete(Path);
            return true;
        }

        public long Length() => System.IO.File.Exists(Path) ? new System.IO.FileInfo(Path).Length : 0;

        /// <summary>
        /// Milliseconds since 1970 of the last write, 0 for a file that isn't there.
        /// </summary>
        public long LastModified() => Exists() ? new System.DateTimeOffset(System.IO.File.GetLastWriteTimeUtc(Path)).ToUnixTimeMilliseconds() : 0;

        public bool RenameTo(File dest)
        {
            // A directory gives false here because only files are moved, and an existing
            // destination file is overwritten; Java's renameTo can move a directory too.
            if (!System.IO.File.Exists(Path))
            {
                return false;
            }
            System.IO.File.Move(Path, dest.Path, overwrite: true);
            return true;
        }

        public bool CreateNewFile()
        {
            if (Exists())
            {
                return false;
            }
            System.IO.File.Create(Path).Dispose();
            return true;
        }

        /// <summary>
        /// The process is the app here and is not ended by the platform; the caller deletes what it is done with.
        /// </summary>
        public void DeleteOnExit()
        {
        }

        /// <summary>
        /// The prefix is not checked, while Java's createTempFile throws IllegalArgumentException
        /// for a prefix shorter than three characters.
        /// </summary>
        public static File CreateTempFile(string prefix, string suffix, File directory)
        {
            var folder = directory?.Path ?? System.IO.Path.GetTempPath();
            System.IO.Directory.CreateDirectory(folder);
            var file = new File(System.IO.Path.Combine(folder, prefix + System.Guid.NewGuid().ToString("N") + (suffix ?? ".tmp")));
            file.CreateNewFile();
            return file;
        }

        public override string ToString() => Path;
    }
}
