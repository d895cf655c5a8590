// Stands in for Android.Text.Method's movement methods: how a text view answers touches on its text (here: not at
// all, unless a subclass does).
using Android.Views;
using Android.Widget;

namespace Android.Text.Method
{
    public partial interface IMovementMethod
    {
        bool OnTouchEvent(TextView widget, ISpannable text, MotionEvent e);
    }

    public partial class ArrowKeyMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public virtual bool OnTouchEvent(TextView widget, ISpannable buffer, MotionEvent e) => false;
    }
}
