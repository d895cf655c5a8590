// Stands in for the Java.IO file members the head copies files with: temporary files and file streams.
using System;

namespace Java.IO
{
    public partial class File
    {
        public static File CreateTempFile(string prefix, string suffix, File directory)
        {
            var file = new File(directory, prefix + Guid.NewGuid().ToString("N") + (suffix ?? ".tmp"));
            System.IO.File.WriteAllBytes(file.Path, new byte[0]);
            return file;
        }

        public bool CreateNewFile()
        {
            if (Exists())
            {
                return false;
            }
            System.IO.File.WriteAllBytes(Path, new byte[0]);
            return true;
        }
    }

    public partial class FileInputStream : Java.Lang.Object
    {
        private readonly System.IO.Stream _stream;

        public FileInputStream(File file)
        {
            _stream = System.IO.File.OpenRead(file.Path);
        }

        /// <summary>
        /// The count of bytes read, -1 at the end (as Java gives it).
        /// </summary>
        public int Read(byte[] b, int off, int len)
        {
            var read = _stream.Read(b, off, len);
            return read == 0 && len > 0 ? -1 : read;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _stream.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public partial class FileOutputStream : Java.Lang.Object
    {
        private readonly System.IO.Stream _stream;

        public FileOutputStream(File file)
        {
            _stream = System.IO.File.Create(file.Path);
        }

        public void Write(byte[] b, int off, int len) => _stream.Write(b, off, len);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _stream.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
