// Stands in for the Java exceptions the Android stand-ins throw (Java.Lang.Throwable is a .NET exception).
namespace Java.Lang
{
    public partial class Throwable : System.Exception
    {
        public Throwable()
        {
        }

        /// <summary>
        /// Keeps the message only as the .NET exception's Message, while Mono.Android also creates
        /// a Java-side throwable.
        /// </summary>
        public Throwable(string message)
            : base(message)
        {
        }
    }

    public partial class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message)
            : base(message)
        {
        }
    }

    public partial class RuntimeException : Exception
    {
        public RuntimeException(string message)
            : base(message)
        {
        }
    }

    public partial class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message)
            : base(message)
        {
        }
    }
}
