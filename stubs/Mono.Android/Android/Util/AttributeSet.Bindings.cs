// Stands in for Android.Util.IAttributeSet as bound libraries name it.
namespace Android.Util
{
    public partial interface IAttributeSet : Android.Runtime.IJavaObject
    {
    }
}
