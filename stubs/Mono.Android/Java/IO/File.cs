// Stands in for Java.IO.File: a path on the host's file system.
namespace Java.IO
{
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

        public override string ToString() => Path;
    }
}
