// Stands in for Android.Text.Method.IMovementMethod as bound libraries name it.
namespace Android.Text.Method
{
    public partial interface IMovementMethod : Android.Runtime.IJavaObject
    {
    }
}
