// Stands in for the Kotlin standard library types that bound Kotlin libraries name.
using System;
using Android.Runtime;

namespace Kotlin
{
    /// <summary>
    /// Stands in for kotlin.Pair: two values.
    /// </summary>
    [Register("kotlin/Pair", DoNotGenerateAcw = true)]
    public sealed partial class Pair : Java.Lang.Object
    {
        internal Pair(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

namespace Kotlin.Coroutines
{
    [Register("kotlin/coroutines/Continuation", "", "Kotlin.Coroutines.IContinuationInvoker")]
    public partial interface IContinuation : IJavaObject
    {
    }
}

namespace Kotlin.Enums
{
    [Register("kotlin/enums/EnumEntries", "", "Kotlin.Enums.IEnumEntriesInvoker")]
    public partial interface IEnumEntries : IJavaObject
    {
    }
}

namespace Kotlin.Jvm.Functions
{
    [Register("kotlin/jvm/functions/Function0", "", "Kotlin.Jvm.Functions.IFunction0Invoker")]
    public partial interface IFunction0 : IJavaObject
    {
    }

    [Register("kotlin/jvm/functions/Function2", "", "Kotlin.Jvm.Functions.IFunction2Invoker")]
    public partial interface IFunction2 : IJavaObject
    {
    }
}

namespace Kotlin.Jvm.Internal
{
    /// <summary>
    /// Stands in for kotlin.jvm.internal.DefaultConstructorMarker, the marker argument of Kotlin's default-argument
    /// constructors.
    /// </summary>
    [Register("kotlin/jvm/internal/DefaultConstructorMarker", DoNotGenerateAcw = true)]
    public sealed partial class DefaultConstructorMarker : Java.Lang.Object
    {
        internal DefaultConstructorMarker(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
