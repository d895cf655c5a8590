// Stands in for Android.Views.ContextThemeWrapper (the Forms platform's pieces): a context with a theme, kept.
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

        public virtual void SetTheme(int resid) => ThemeResId = resid;
    }
}
