// Stands in for Java.Lang.Object, the base of every Android type bound from Java: a plain .NET object here.
using System;

namespace Java.Lang
{
    public partial class Object : IDisposable, Android.Runtime.IJavaObject
    {
        public virtual void Dispose() => Dispose(true);

        public override string ToString() => GetType().Name;
    }
}
