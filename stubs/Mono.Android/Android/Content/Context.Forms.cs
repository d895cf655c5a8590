// Stands in for Android.Content.Context (the Forms platform's pieces): the resources, with one phone-sized display.
namespace Android.Content
{
    public partial class Context : Java.Lang.Object
    {
        private Android.Content.Res.Resources _resources;

        public virtual Android.Content.Res.Resources Resources => _resources ??= new Android.Content.Res.Resources();
    }

    public partial class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        public ContextWrapper(Context baseContext)
        {
            BaseContext = baseContext;
        }

        public Context BaseContext { get; private set; }
    }
}

namespace Android.Content
{
    public partial class Context
    {
        public virtual Android.OS.Looper MainLooper => Android.OS.Looper.MainLooper;
    }
}
