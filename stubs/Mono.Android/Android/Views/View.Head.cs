// Stands in for the parts of Android.Views.View the head's views and renderers use: being attached to and
// detached from a window (the platform calls these), and the click listener interface.
namespace Android.Views
{
    public partial class View
    {
        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        public partial interface IOnClickListener
        {
            void OnClick(View v);
        }
    }
}
