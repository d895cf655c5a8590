// Stands in for Android.App.Activity (the Forms platform's pieces): the window and the content view set.
namespace Android.App
{
    public partial class Activity
    {
        private Android.Views.Window _window;

        public Android.Views.Window Window => _window ??= new Android.Views.Window(this);

        /// <summary>
        /// The view last set as the activity's content.
        /// </summary>
        public Android.Views.View ContentView { get; private set; }

        public virtual void SetContentView(Android.Views.View view) => ContentView = view;
    }
}
