/*
 * Binds Java types from a fast-scroll library into .NET through the Android JNI bridge. Three
 * interfaces mirror Java interfaces that managed code can implement or receive, and their Register
 * attributes give the Java name, the JNI signatures and the invoker type used to wrap Java
 * instances. SimpleViewHelperInvoker wraps a Java SimpleViewHelper object whose managed class is
 * abstract. Each of its overrides packs its arguments into a stack buffer and calls the matching
 * Java method by name and signature through one shared _members table. Object arguments cross as
 * JNI handles and are kept alive until the Java call returns.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace ME.Quavizo.Android.Fastscroll
{
    /// <summary>
    /// The third Register argument names the invoker type the runtime uses to wrap a Java object
    /// that implements this interface but has no managed peer.
    /// </summary>
    [Register("me/quavizo/android/fastscroll/PopupTextProvider", "", "ME.Quavizo.Android.Fastscroll.IPopupTextProviderInvoker")]
    public interface IPopupTextProvider : global::Android.Runtime.IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>
        /// The Java method returns a CharSequence, so managed callers receive ICharSequence; the
        /// signature takes a View and an int.
        /// </summary>
        [Register("getPopupText", "(Landroid/view/View;I)Ljava/lang/CharSequence;", "GetGetPopupText_Landroid_view_View_IHandler:ME.Quavizo.Android.Fastscroll.IPopupTextProviderInvoker, TalreRen.Binding.Android.FastScroll")]
        global::Java.Lang.ICharSequence GetPopupTextFormatted(global::Android.Views.View p0, int p1);
    }

    /// <summary>
    /// Java's type parameter T is erased to Object, so Test takes Java.Lang.Object and
    /// implementations must cast the argument themselves.
    /// </summary>
    [Register("me/quavizo/android/fastscroll/Predicate", "", "ME.Quavizo.Android.Fastscroll.IPredicateInvoker")]
    [global::Java.Interop.JavaTypeParameters(new[] { "T" })]
    public interface IPredicate : global::Android.Runtime.IJavaObject, IDisposable, IJavaPeerable
    {
        [Register("test", "(Ljava/lang/Object;)Z", "GetTest_Ljava_lang_Object_Handler:ME.Quavizo.Android.Fastscroll.IPredicateInvoker, TalreRen.Binding.Android.FastScroll")]
        bool Test(Java.Lang.Object p0);
    }

    /// <summary>
    /// DoNotGenerateAcw = true means no Java callable wrapper is produced for this class; instances
    /// wrap objects of the existing Java class.
    /// </summary>
    [Register("me/quavizo/android/fastscroll/SimpleViewHelper", DoNotGenerateAcw = true)]
    internal class SimpleViewHelperInvoker : SimpleViewHelper
    {
        /// <summary>
        /// One table of cached method IDs for the Java class, shared by every instance. The lookup
        /// keys below, such as "scrollTo.(II)V", join name and JNI signature and must match the
        /// Java declaration exactly or the lookup fails.
        /// </summary>
        private static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("me/quavizo/android/fastscroll/SimpleViewHelper", typeof(SimpleViewHelperInvoker));

        /// <summary>
        /// Used when the runtime wraps an existing Java handle; transfer tells whether this peer
        /// takes ownership of that reference.
        /// </summary>
        public SimpleViewHelperInvoker(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        [Register("scrollTo", "(II)V", "GetScrollTo_IIHandler")]
        protected override unsafe void ScrollTo(int p0, int p1)
        {
            // Two slots whose order matches the two int parameters in the (II) signature.
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[2];
            __args[0] = new global::Java.Interop.JniArgumentValue(p0);
            __args[1] = new global::Java.Interop.JniArgumentValue(p1);
            // The call dispatches virtually, so a Java subclass's override of scrollTo is the code
            // that runs.
            _members.InstanceMethods.InvokeAbstractVoidMethod("scrollTo.(II)V", this, __args);
        }

        [Register("superDraw", "(Landroid/graphics/Canvas;)V", "GetSuperDraw_Landroid_graphics_Canvas_Handler")]
        protected override unsafe void SuperDraw(global::Android.Graphics.Canvas p0)
        {
            try {
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[1];
                // A null canvas is passed as IntPtr.Zero, which Java receives as null.
                __args[0] = new global::Java.Interop.JniArgumentValue((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
                _members.InstanceMethods.InvokeAbstractVoidMethod("superDraw.(Landroid/graphics/Canvas;)V", this, __args);
            } finally {
                // Stops the canvas peer from being collected, and its handle released, while Java
                // may still be using that handle.
                global::System.GC.KeepAlive(p0);
            }
        }

        [Register("superOnInterceptTouchEvent", "(Landroid/view/MotionEvent;)Z", "GetSuperOnInterceptTouchEvent_Landroid_view_MotionEvent_Handler")]
        protected override unsafe bool SuperOnInterceptTouchEvent(global::Android.Views.MotionEvent p0)
        {
            try {
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[1];
                __args[0] = new global::Java.Interop.JniArgumentValue((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
                // The Java boolean result is returned unchanged to the managed caller.
                return _members.InstanceMethods.InvokeAbstractBooleanMethod("superOnInterceptTouchEvent.(Landroid/view/MotionEvent;)Z", this, __args);
            } finally {
                global::System.GC.KeepAlive(p0);
            }
        }

        [Register("superOnScrollChanged", "(IIII)V", "GetSuperOnScrollChanged_IIIIHandler")]
        protected override unsafe void SuperOnScrollChanged(int p0, int p1, int p2, int p3)
        {
            // Four int slots filled in parameter order to match the (IIII) signature.
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[4];
            __args[0] = new global::Java.Interop.JniArgumentValue(p0);
            __args[1] = new global::Java.Interop.JniArgumentValue(p1);
            __args[2] = new global::Java.Interop.JniArgumentValue(p2);
            __args[3] = new global::Java.Interop.JniArgumentValue(p3);
            _members.InstanceMethods.InvokeAbstractVoidMethod("superOnScrollChanged.(IIII)V", this, __args);
        }

        [Register("superOnTouchEvent", "(Landroid/view/MotionEvent;)Z", "GetSuperOnTouchEvent_Landroid_view_MotionEvent_Handler")]
        protected override unsafe bool SuperOnTouchEvent(global::Android.Views.MotionEvent p0)
        {
            try {
                Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[1];
                __args[0] = new global::Java.Interop.JniArgumentValue((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
                return _members.InstanceMethods.InvokeAbstractBooleanMethod("superOnTouchEvent.(Landroid/view/MotionEvent;)Z", this, __args);
            } finally {
                global::System.GC.KeepAlive(p0);
            }
        }

        [Register("computeVerticalScrollOffset", "()I", "GetComputeVerticalScrollOffsetHandler")]
        protected override unsafe int ComputeVerticalScrollOffset()
        {
            // The method takes no arguments, so null is passed instead of an argument buffer.
            return _members.InstanceMethods.InvokeAbstractInt32Method("computeVerticalScrollOffset.()I", this, null);
        }

        [Register("computeVerticalScrollRange", "()I", "GetComputeVerticalScrollRangeHandler")]
        protected override unsafe int ComputeVerticalScrollRange()
        {
            return _members.InstanceMethods.InvokeAbstractInt32Method("computeVerticalScrollRange.()I", this, null);
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get {
                // Reports the managed type tied to the shared member table to the base class.
                return _members.ManagedPeerType;
            }
        }

        protected override unsafe int ScrollX {
            [Register("getScrollX", "()I", "GetGetScrollXHandler")]
            get {
                // Every read crosses into Java, so the value is never cached on the managed side.
                return _members.InstanceMethods.InvokeAbstractInt32Method("getScrollX.()I", this, null);
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get {
                // Returns the shared table, so base-class calls on this instance resolve against
                // the SimpleViewHelper Java class.
                return _members;
            }
        }
    }

    [Register("me/quavizo/android/fastscroll/ViewHelperProvider", "", "ME.Quavizo.Android.Fastscroll.IViewHelperProviderInvoker")]
    public interface IViewHelperProvider : global::Android.Runtime.IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>
        /// Exposes the Java getter getViewHelper as a read-only property returning the nested
        /// FastScroller.IViewHelper interface.
        /// </summary>
        global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper ViewHelper {
            [Register("getViewHelper", "()Lme/quavizo/android/fastscroll/FastScroller$ViewHelper;", "GetGetViewHelperHandler:ME.Quavizo.Android.Fastscroll.IViewHelperProviderInvoker, TalreRen.Binding.Android.FastScroll")]
            get;
        }

    }
}
