// Stands in for AndroidX.Core.Util.IConsumer, a callback taking one value, as bound libraries name it.
using Android.Runtime;

namespace AndroidX.Core.Util
{
    [Register("androidx/core/util/Consumer", "", "AndroidX.Core.Util.IConsumerInvoker")]
    public partial interface IConsumer : IJavaObject
    {
        void Accept(Java.Lang.Object t);
    }
}
