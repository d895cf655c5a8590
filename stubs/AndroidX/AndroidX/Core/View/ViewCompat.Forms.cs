// Stands in for AndroidX.Core.View.ViewCompat (the Forms platform's pieces).
namespace AndroidX.Core.View
{
    public static partial class ViewCompat
    {
    }
}
