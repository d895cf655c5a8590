// Stands in for AndroidX.AppCompat.Widget.SearchView: the listener told when its query field gains or loses focus.
using Android.Content;

namespace AndroidX.AppCompat.Widget
{
    public partial class SearchView : Android.Widget.LinearLayout
    {
        public SearchView(Context context)
            : base(context)
        {
        }

        public Android.Views.View.IOnFocusChangeListener QueryTextFocusChangeListener { get; private set; }

        public void SetOnQueryTextFocusChangeListener(Android.Views.View.IOnFocusChangeListener listener) => QueryTextFocusChangeListener = listener;
    }
}
