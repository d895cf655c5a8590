// Stands in for Android.Runtime.JniHandleOwnership, named by the constructors Java calls.
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }
}
