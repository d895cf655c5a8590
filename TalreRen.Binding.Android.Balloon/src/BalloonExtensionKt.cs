/*
 * Forwards C# calls to seven static Java methods that each take a View and a Balloon, with the
 * View as the first argument, plus a Kotlin Continuation last, and that return Object, following
 * Kotlin's suspend-function calling shape. Every wrapper takes the same path. It turns each
 * reference argument into its JNI handle, with null becoming IntPtr.Zero, and packs the arguments
 * in signature order into a stack buffer. It then calls the static method through _members by its
 * name-and-signature key and wraps the returned local reference. The finally blocks free the local
 * reference made for the call and keep the managed arguments reachable until Java returns.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Telmelor.Balloon
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']"
    [global::Android.Runtime.Register("com/telmelor/balloon/BalloonExtensionKt", DoNotGenerateAcw = true)]
    public sealed class BalloonExtensionKt : global::Java.Lang.Object
    {

        /// <summary>
        /// Lookup table for the Java class that holds these functions; all seven wrappers resolve
        /// their static methods through it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/BalloonExtensionKt", typeof (BalloonExtensionKt));

        /// <summary>
        /// jclass handle for internal code, taken from the same _members table.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Hands the base class the shared lookup table; the static wrappers use _members directly.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get {
                return _members;
            }
        }

        /// <summary>
        /// Tells the Java.Lang.Object base which Java class and managed type this wrapper stands
        /// for.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Wraps an existing reference only. Every wrapper in this class is static, so no instance
        /// is needed to call them.
        /// </summary>
        internal BalloonExtensionKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='awaitAlign' and count(parameter)=7 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='com.telmelor.balloon.BalloonAlign'] and parameter[4][@type='java.util.List'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='kotlin.coroutines.Continuation']]"
        [global::Android.Runtime.Register ("awaitAlign", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;Lcom/telmelor/balloon/BalloonAlign;Ljava/util/List;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", "")]
        public static unsafe global::Java.Lang.Object AwaitAlign (global::Android.Views.View obj, global::Com.Telmelor.Balloon.Balloon balloon, global::Com.Telmelor.Balloon.BalloonAlign align, global::System.Collections.Generic.IList<global::Android.Views.View> subAnchorList, int xOff, int yOff, global::Kotlin.Coroutines.IContinuation _completion)
        {
            // Converts the managed list into a new Java List local reference before the try. If
            // the conversion throws, there is nothing yet for the finally to delete.
            global::System.IntPtr native_subAnchorList = global::Android.Runtime.JavaList<global::Android.Views.View>.ToLocalJniHandle (subAnchorList);
            try {
                // Seven slots, in exactly the order of the JNI signature: View, Balloon,
                // BalloonAlign, List, two ints, Continuation. Reordering them would feed values
                // into the wrong Java parameters.
                JniArgumentValue* __args = stackalloc JniArgumentValue [7];
                // A null View is passed as IntPtr.Zero, which Java sees as null. A non-null value
                // is cast to Java.Lang.Object to reach its handle.
                __args [0] = new JniArgumentValue (((object) obj) == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
                __args [1] = new JniArgumentValue ((object) balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
                __args [2] = new JniArgumentValue ((object) align == null ? IntPtr.Zero : ((global::Java.Lang.Object) align).Handle);
                __args [3] = new JniArgumentValue (native_subAnchorList);
                // The offsets go by value as Java ints. For example, xOff 0 and yOff 16 arrive in
                // Java as 0 and 16.
                __args [4] = new JniArgumentValue (xOff);
                __args [5] = new JniArgumentValue (yOff);
                // The cast requires the IContinuation implementation to derive from
                // Java.Lang.Object. Any other implementation throws InvalidCastException here,
                // before Java is called.
                __args [6] = new JniArgumentValue ((object) _completion == null ? IntPtr.Zero : ((global::Java.Lang.Object) _completion).Handle);
                // Static call keyed by the method name plus its full signature; both must match
                // the Java declaration exactly.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("awaitAlign.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;Lcom/telmelor/balloon/BalloonAlign;Ljava/util/List;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", __args);
                // Under Kotlin's suspend convention, the returned Object is either the result or a
                // marker that the call suspended and will resume through _completion. This wrapper
                // returns it without checking which.
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Frees the Java list made above on every path, including when the call throws.
                JNIEnv.DeleteLocalRef (native_subAnchorList);
                // Each KeepAlive keeps a managed wrapper reachable until Java has returned. This
                // stops a wrapper from being collected, and its Java reference released, while the
                // call still uses the handle taken from it.
                global::System.GC.KeepAlive (obj);
                global::System.GC.KeepAlive (balloon);
                global::System.GC.KeepAlive (align);
                global::System.GC.KeepAlive (subAnchorList);
                global::System.GC.KeepAlive (_completion);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='awaitAlignBottom' and count(parameter)=5 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='kotlin.coroutines.Continuation']]"
        [global::Android.Runtime.Register ("awaitAlignBottom", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", "")]
        public static unsafe global::Java.Lang.Object AwaitAlignBottom (global::Android.Views.View obj, global::Com.Telmelor.Balloon.Balloon balloon, int xOff, int yOff, global::Kotlin.Coroutines.IContinuation _completion)
        {
            // No argument needs a new local reference, so nothing is set up before the try and the
            // finally only keeps the arguments alive.
            try {
                // Five slots in signature order: View, Balloon, xOff, yOff, Continuation.
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (((object) obj) == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
                __args [1] = new JniArgumentValue ((object) balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
                __args [2] = new JniArgumentValue (xOff);
                __args [3] = new JniArgumentValue (yOff);
                __args [4] = new JniArgumentValue ((object) _completion == null ? IntPtr.Zero : ((global::Java.Lang.Object) _completion).Handle);
                // Same suspend shape as AwaitAlign; the Object returned is passed back unchanged.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("awaitAlignBottom.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", __args);
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // xOff and yOff are values copied into the buffer, so only the reference arguments
                // need KeepAlive.
                global::System.GC.KeepAlive (obj);
                global::System.GC.KeepAlive (balloon);
                global::System.GC.KeepAlive (_completion);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='awaitAlignEnd' and count(parameter)=5 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='kotlin.coroutines.Continuation']]"
        [global::Android.Runtime.Register ("awaitAlignEnd", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", "")]
        public static unsafe global::Java.Lang.Object AwaitAlignEnd (global::Android.Views.View obj, global::Com.Telmelor.Balloon.Balloon balloon, int xOff, int yOff, global::Kotlin.Coroutines.IContinuation _completion)
        {
            // Same shape as AwaitAlignBottom with an identical signature; only the Java method
            // name in the key differs.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (((object) obj) == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
                __args [1] = new JniArgumentValue ((object) balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
                __args [2] = new JniArgumentValue (xOff);
                __args [3] = new JniArgumentValue (yOff);
                __args [4] = new JniArgumentValue ((object) _completion == null ? IntPtr.Zero : ((global::Java.Lang.Object) _completion).Handle);
                // Swapping the name in this key would silently call a different Java method, since
                // all these methods share one signature.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("awaitAlignEnd.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", __args);
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::System.GC.KeepAlive (obj);
                global::System.GC.KeepAlive (balloon);
                global::System.GC.KeepAlive (_completion);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='awaitAlignStart' and count(parameter)=5 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='kotlin.coroutines.Continuation']]"
        [global::Android.Runtime.Register ("awaitAlignStart", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", "")]
        public static unsafe global::Java.Lang.Object AwaitAlignStart (global::Android.Views.View obj, global::Com.Telmelor.Balloon.Balloon balloon, int xOff, int yOff, global::Kotlin.Coroutines.IContinuation _completion)
        {
            // Same five-argument layout as AwaitAlignBottom; only the method name changes.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (((object) obj) == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
                __args [1] = new JniArgumentValue ((object) balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
                __args [2] = new JniArgumentValue (xOff);
                __args [3] = new JniArgumentValue (yOff);
                __args [4] = new JniArgumentValue ((object) _completion == null ? IntPtr.Zero : ((global::Java.Lang.Object) _completion).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("awaitAlignStart.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", __args);
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::System.GC.KeepAlive (obj);
                global::System.GC.KeepAlive (balloon);
                global::System.GC.KeepAlive (_completion);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='awaitAlignTop' and count(parameter)=5 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='kotlin.coroutines.Continuation']]"
        [global::Android.Runtime.Register ("awaitAlignTop", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", "")]
        public static unsafe global::Java.Lang.Object AwaitAlignTop (global::Android.Views.View obj, global::Com.Telmelor.Balloon.Balloon balloon, int xOff, int yOff, global::Kotlin.Coroutines.IContinuation _completion)
        {
            // Same five-argument layout again, keyed to awaitAlignTop.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (((object) obj) == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
                __args [1] = new JniArgumentValue ((object) balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
                __args [2] = new JniArgumentValue (xOff);
                __args [3] = new JniArgumentValue (yOff);
                __args [4] = new JniArgumentValue ((object) _completion == null ? IntPtr.Zero : ((global::Java.Lang.Object) _completion).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("awaitAlignTop.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", __args);
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::System.GC.KeepAlive (obj);
                global::System.GC.KeepAlive (balloon);
                global::System.GC.KeepAlive (_completion);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='awaitAsDropDown' and count(parameter)=5 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='kotlin.coroutines.Continuation']]"
        [global::Android.Runtime.Register ("awaitAsDropDown", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", "")]
        public static unsafe global::Java.Lang.Object AwaitAsDropDown (global::Android.Views.View obj, global::Com.Telmelor.Balloon.Balloon balloon, int xOff, int yOff, global::Kotlin.Coroutines.IContinuation _completion)
        {
            // Same five-argument layout, keyed to awaitAsDropDown.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (((object) obj) == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
                __args [1] = new JniArgumentValue ((object) balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
                __args [2] = new JniArgumentValue (xOff);
                __args [3] = new JniArgumentValue (yOff);
                __args [4] = new JniArgumentValue ((object) _completion == null ? IntPtr.Zero : ((global::Java.Lang.Object) _completion).Handle);
                // The result follows the same suspend convention as the other wrappers.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("awaitAsDropDown.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", __args);
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::System.GC.KeepAlive (obj);
                global::System.GC.KeepAlive (balloon);
                global::System.GC.KeepAlive (_completion);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonExtensionKt']/method[@name='awaitAtCenter' and count(parameter)=6 and parameter[1][@type='android.view.View'] and parameter[2][@type='com.telmelor.balloon.Balloon'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='com.telmelor.balloon.BalloonCenterAlign'] and parameter[6][@type='kotlin.coroutines.Continuation']]"
        [global::Android.Runtime.Register ("awaitAtCenter", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILcom/telmelor/balloon/BalloonCenterAlign;Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", "")]
        public static unsafe global::Java.Lang.Object AwaitAtCenter (global::Android.Views.View obj, global::Com.Telmelor.Balloon.Balloon balloon, int xOff, int yOff, global::Com.Telmelor.Balloon.BalloonCenterAlign centerAlign, global::Kotlin.Coroutines.IContinuation _completion)
        {
            // Six slots. Unlike the other five-argument wrappers, the BalloonCenterAlign value
            // sits between the offsets and the Continuation, matching its place in the signature.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [6];
                __args [0] = new JniArgumentValue (((object) obj) == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
                __args [1] = new JniArgumentValue ((object) balloon == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
                __args [2] = new JniArgumentValue (xOff);
                __args [3] = new JniArgumentValue (yOff);
                // A null centerAlign is passed to Java as null, like any other reference argument.
                __args [4] = new JniArgumentValue ((object) centerAlign == null ? IntPtr.Zero : ((global::Java.Lang.Object) centerAlign).Handle);
                __args [5] = new JniArgumentValue ((object) _completion == null ? IntPtr.Zero : ((global::Java.Lang.Object) _completion).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("awaitAtCenter.(Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILcom/telmelor/balloon/BalloonCenterAlign;Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", __args);
                return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::System.GC.KeepAlive (obj);
                global::System.GC.KeepAlive (balloon);
                // centerAlign is also kept alive, since its handle was passed to Java.
                global::System.GC.KeepAlive (centerAlign);
                global::System.GC.KeepAlive (_completion);
            }
        }
    }
}
