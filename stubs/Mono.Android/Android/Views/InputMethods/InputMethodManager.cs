// Stands in for Android.Views.InputMethods.InputMethodManager: there is no soft keyboard; whether it was asked to
// show is kept.
namespace Android.Views.InputMethods
{
    public partial class InputMethodManager : Java.Lang.Object
    {
        public bool IsKeyboardShown { get; private set; }

        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            IsKeyboardShown = true;
            return true;
        }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            IsKeyboardShown = false;
            return true;
        }
    }

    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2
    }

    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2
    }
}
