// Stands in for Android.Views.ContextThemeWrapper: a context with a theme (the theme id is kept).
namespace Android.Views
{
    public partial class ContextThemeWrapper : Android.Content.ContextWrapper
    {
        public ContextThemeWrapper()
        {
        }

        public ContextThemeWrapper(Android.Content.Context baseContext, int themeResId)
            : base(baseContext)
        {
            ThemeResId = themeResId;
        }

        public int ThemeResId { get; private set; }

        public override void SetTheme(int resid) => ThemeResId = resid;
    }
}
