// Stands in for Android.Runtime's IJavaObject and JavaCast: every stand-in object is already its .NET type, so a
// cast is a plain cast.
namespace Android.Runtime
{
    public partial interface IJavaObject
    {
    }

    public static partial class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject => (TResult)instance;
    }
}
