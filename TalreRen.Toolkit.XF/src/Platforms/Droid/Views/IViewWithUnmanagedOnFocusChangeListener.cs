using Android.Views;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Views
{
    /// <summary>
    /// A view whose focus changes go to a listener of its own, beside the one Xamarin.Forms sets
    /// as the view's OnFocusChangeListener.
    /// </summary>
    public interface IViewWithUnmanagedOnFocusChangeListener
    {
        View.IOnFocusChangeListener UnmanagedOnFocusChangeListener { get; set; }
    }
}
