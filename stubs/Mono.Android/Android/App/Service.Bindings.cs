// Stands in for Android.App.Service: a service is created and called by whoever plays the platform; nothing starts
// it here.
namespace Android.App
{
    public abstract partial class Service : Android.Content.ContextWrapper
    {
    }
}
