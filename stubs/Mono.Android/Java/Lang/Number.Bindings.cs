// Stands in for the boxed Java numbers and Java.Lang.Class as bound libraries name them: peers of the stand-in's
// Java side.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public sealed partial class Integer : Object
    {
        internal Integer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public sealed partial class Long : Object
    {
        internal Long(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public sealed partial class Float : Object
    {
        internal Float(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public sealed partial class Class : Object
    {
        internal Class(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
