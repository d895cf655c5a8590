// Stands in for the Java.IO members the head uses besides: an I/O exception without a message (the network
// exceptions' base) and a file input stream opened on a file.
namespace Java.IO
{
    public partial class IOException
    {
        public IOException() : base(null)
        {
        }
    }

    public partial class FileInputStream
    {
        public FileInputStream(File file) : this(file.Path)
        {
        }
    }
}
