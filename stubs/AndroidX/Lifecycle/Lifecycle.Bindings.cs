// Stands in for the AndroidX.Lifecycle interfaces bound libraries name (a lifecycle owner and its observers);
// no lifecycle events are sent.
namespace AndroidX.Lifecycle
{
    public partial interface ILifecycleOwner : Android.Runtime.IJavaObject
    {
    }

    public partial interface ILifecycleObserver : Android.Runtime.IJavaObject
    {
    }

    public partial interface IDefaultLifecycleObserver : ILifecycleObserver
    {
    }
}
