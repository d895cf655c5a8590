// Stands in for Android.Runtime.ResourceIdManager, which the Resource designers call to take the app's ids;
// here each designer's ids are the ones it gives.
namespace Android.Runtime
{
    public static partial class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
