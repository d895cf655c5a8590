// Stands in for Android.Views.InputMethods.InputMethodManager: there is no soft keyboard here.
namespace Android.Views.InputMethods
{
    public partial class InputMethodManager : Java.Lang.Object
    {
    }
}
