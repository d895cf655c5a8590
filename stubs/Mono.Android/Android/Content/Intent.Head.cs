// Stands in for Android.Content.Intent: the launcher intent's action and category.
namespace Android.Content
{
    public partial class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
    }
}
