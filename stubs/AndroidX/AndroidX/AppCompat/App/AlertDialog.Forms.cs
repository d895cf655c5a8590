// Stands in for AndroidX.AppCompat.App.AlertDialog: a dialog.
using Android.Content;

namespace AndroidX.AppCompat.App
{
    public partial class AlertDialog : Android.App.Dialog
    {
        protected AlertDialog(Context context)
            : base(context)
        {
        }
    }
}
