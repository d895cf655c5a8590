// Stands in for Android.Runtime.ResourceIdManager: the resource ids of the Resource classes keep their values
// here (the stand-in's Resources and LayoutInflater find resources by their names), so there is nothing to update.
namespace Android.Runtime
{
    public static partial class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
