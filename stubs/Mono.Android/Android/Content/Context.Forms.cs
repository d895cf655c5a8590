// Stands in for Android.Content.Context (the Forms platform's pieces): the main looper.
namespace Android.Content
{
    public partial class Context
    {
        public virtual Android.OS.Looper MainLooper => Android.OS.Looper.MainLooper;
    }
}
