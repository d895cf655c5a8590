// Stands in for Android.Views.ViewTreeObserver's scroll listener interface.
namespace Android.Views
{
    public sealed partial class ViewTreeObserver : Java.Lang.Object
    {
        public partial interface IOnScrollChangedListener
        {
            void OnScrollChanged();
        }
    }
}
