// Stands in for Android.Content.Context (the Forms platform's pieces): the resources, with one phone-sized display,
// and the main looper.
namespace Android.Content
{
    public partial class Context
    {
        private Android.Content.Res.Resources _resources;

        public virtual Android.Content.Res.Resources Resources => _resources ??= new Android.Content.Res.Resources();

        public virtual Android.OS.Looper MainLooper => Android.OS.Looper.MainLooper;
    }
}
