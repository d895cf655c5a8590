// Stands in for Android.App.Activity (the Forms platform's pieces): the lifecycle callbacks the host calls, the
// window and the content view set.
namespace Android.App
{
    public partial class Activity : Android.Views.ContextThemeWrapper
    {
        private Android.Views.Window _window;

        public Android.Views.Window Window => _window ??= new Android.Views.Window(this);

        public virtual Application Application { get; set; }

        /// <summary>
        /// The view last set as the activity's content.
        /// </summary>
        public Android.Views.View ContentView { get; private set; }

        public virtual void SetContentView(Android.Views.View view) => ContentView = view;

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }

    public partial class Application : Android.Content.ContextWrapper
    {
    }
}
