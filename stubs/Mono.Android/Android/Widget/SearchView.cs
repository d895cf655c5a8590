// Stands in for Android.Widget.SearchView: the query set (by code or typed) and its focus listener are kept.
using Android.Content;

namespace Android.Widget
{
    public partial class SearchView : LinearLayout
    {
        public SearchView(Context context)
            : base(context)
        {
        }

        public string Query { get; private set; } = string.Empty;

        public Android.Views.View.IOnFocusChangeListener QueryTextFocusChangeListener { get; private set; }

        public void SetQuery(string query, bool submit) => Query = query ?? string.Empty;

        public void SetOnQueryTextFocusChangeListener(Android.Views.View.IOnFocusChangeListener listener) => QueryTextFocusChangeListener = listener;
    }
}
