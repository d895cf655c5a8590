// Stands in for ComponentActivity as a lifecycle owner (its back-press callbacks are added for it).
namespace AndroidX.Activity
{
    public partial class ComponentActivity : AndroidX.Lifecycle.ILifecycleOwner
    {
    }
}
