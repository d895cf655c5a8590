// Stands in for the [IntentFilter] members the head's activities declare besides the actions: categories and the
// data scheme and host they are opened for (Android.App's attribute; Android.Content's IntentFilter is a class).
namespace Android.App
{
    public sealed partial class IntentFilterAttribute
    {
        public string[] Categories { get; set; }

        public string DataScheme { get; set; }

        public string DataHost { get; set; }
    }
}
