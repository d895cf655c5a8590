// Stands in for ComponentActivity being a lifecycle owner (the NFC scanning activity hands itself to its back-press
// dispatcher as one).
namespace AndroidX.Activity
{
    public partial class ComponentActivity : AndroidX.Lifecycle.ILifecycleOwner
    {
    }
}
