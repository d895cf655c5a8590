// Stands in for AndroidX.AppCompat: AppCompatActivity (a FragmentActivity with a support action bar), the
// toolbar and the search view. AlertDialog is in AlertDialog.cs.
using System;
using System.Collections.Generic;
using Android.Content;

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }

        public virtual bool OnSupportNavigateUp() => false;

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) => SupportActionBar = new ActionBar { Toolbar = toolbar };
    }

    public partial class ActionBar : Java.Lang.Object
    {
        internal AndroidX.AppCompat.Widget.Toolbar Toolbar { get; set; }

        /// <summary>
        /// The title is kept here only and never reaches the toolbar, unlike AppCompat, where
        /// setting it sets the toolbar's title.
        /// </summary>
        public string Title { get; set; }

        public bool IsShowing { get; private set; } = true;

        public void Show() => IsShowing = true;

        public void Hide() => IsShowing = false;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUpEnabled = showHomeAsUp;

        public bool DisplayHomeAsUpEnabled { get; private set; }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public partial class Toolbar : Android.Views.ViewGroup
    {
        public Toolbar(Context context)
            : base(context)
        {
        }

        public Toolbar(Context context, Android.Util.IAttributeSet attrs)
            : base(context)
        {
        }

        public string Title { get; set; }

        public string Subtitle { get; set; }
    }
}

namespace AndroidX.AppCompat.Widget
{
    /// <summary>
    /// Stands in for AndroidX's SearchView: the query set (by code or typed) and its focus listener are kept.
    /// </summary>
    public partial class SearchView : Android.Widget.LinearLayout
    {
        public SearchView(Context context)
            : base(context)
        {
        }

        public string Query { get; private set; } = string.Empty;

        public Android.Views.View.IOnFocusChangeListener QueryTextFocusChangeListener { get; private set; }

        /// <summary>
        /// The submit argument is ignored, where AppCompat also submits the query.
        /// </summary>
        public void SetQuery(string query, bool submit) => Query = query ?? string.Empty;

        public void SetOnQueryTextFocusChangeListener(Android.Views.View.IOnFocusChangeListener listener) => QueryTextFocusChangeListener = listener;
    }
}
