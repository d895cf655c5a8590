// Stands in for Java.Lang.Ref.WeakReference as bound libraries name it.
namespace Java.Lang.Ref
{
    public partial class WeakReference : Java.Lang.Object
    {
    }
}
