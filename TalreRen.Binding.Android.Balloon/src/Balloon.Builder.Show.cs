/*
 * Adds three calls to the Java balloon builder. Each packs its argument into a stack-allocated JNI
 * argument array and calls the Java method by name and signature. It then wraps the returned Java
 * builder or balloon as a managed object, so setters can be chained before Build is called.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon
{
    public sealed partial class Balloon
    {
        public sealed partial class Builder
        {
            /// <summary>
            /// The value is a raw colour int, as SetTextColor takes.
            /// </summary>
            [Register ("setBackgroundColor", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetBackgroundColor(Int32 value)
            {
                // Holds one argument on the stack, and this array lives only for the duration of
                // the call.
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                // A nonvirtual invocation runs exactly the Java method that matches this name and
                // signature.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setBackgroundColor.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return global::Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            [Register ("setArrowOrientation", "(Lcom/telmelor/balloon/ArrowOrientation;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetArrowOrientation(global::Com.Telmelor.Balloon.ArrowOrientation value)
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // A null orientation is passed to Java as a null reference.
                    __args[0] = new JniArgumentValue((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object)value).Handle);
                    var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setArrowOrientation.(Lcom/telmelor/balloon/ArrowOrientation;)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                    return global::Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    // Keeps the orientation wrapper reachable until the Java call returns, so its
                    // handle is not released while Java is still using it.
                    global::System.GC.KeepAlive(value);
                }
            }

            /// <summary>
            /// Creates the balloon from what was set on this builder.
            /// </summary>
            [Register ("build", "()Lcom/telmelor/balloon/Balloon;", "")]
            public unsafe global::Com.Telmelor.Balloon.Balloon Build()
            {
                // The method takes no arguments, so null is passed in place of an argument array.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("build.()Lcom/telmelor/balloon/Balloon;", this, null);
                return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }
    }
}
