// Stands in for AndroidX.AppCompat.App.AppCompatActivity (the Forms platform's pieces): the activity that the Forms
// activity is.
namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
    }
}
