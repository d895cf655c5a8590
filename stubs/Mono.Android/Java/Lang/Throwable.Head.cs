// Stands in for Java.Lang.Throwable.FromException: a .NET exception as a Java throwable.
namespace Java.Lang
{
    public partial class Throwable
    {
        public static Throwable FromException(System.Exception innerException) =>
            innerException as Throwable ?? new Throwable(innerException?.ToString());
    }
}

namespace Java.Lang
{
    public sealed partial class String
    {
        public char[] ToCharArray() => ToString().ToCharArray();
    }
}
