/*
 * Exposes a Java popup balloon object to managed Android code by forwarding each member through
 * JNI to the matching Java member of the same instance. A managed Balloon is a peer that wraps one
 * Java object handle, and every call resolves its Java target through the shared _members table
 * using "name.signature" strings. Arguments are packed into a stack-allocated JNI argument array;
 * object arguments go by their handles, with null sent as a zero handle. Object results are
 * wrapped so that the wrapper takes ownership of the returned local reference. The await methods
 * follow the Kotlin suspend convention with a continuation argument, and the relay methods return
 * another Balloon, so a Java handle must be attached by one of the constructors before other
 * members are used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon
{
    [Register("com/telmelor/balloon/Balloon", DoNotGenerateAcw = true)]
    public sealed partial class Balloon : Java.Lang.Object, AndroidX.Lifecycle.IDefaultLifecycleObserver, AndroidX.Lifecycle.ILifecycleObserver
    {
        private WeakReference weak_implementor_SetOnBalloonClickListener;
        private WeakReference weak_implementor_SetOnBalloonDismissListener;
        private WeakReference weak_implementor_SetOnBalloonInitializedListener;
        private WeakReference weak_implementor_SetOnBalloonOutsideTouchListener;
        private WeakReference weak_implementor_SetOnBalloonOverlayClickListener;

        /// <summary>
        /// Reads and writes the Java instance field directly instead of calling an accessor; the id
        /// joins the field name and its JNI type signature, so both must match the Java field
        /// exactly or the lookup fails.
        /// </summary>
        [Register("onBalloonInitializedListener")]
        public IOnBalloonInitializedListener OnBalloonInitializedListener
        {
            get
            {
                const string id = "onBalloonInitializedListener.Lcom/telmelor/balloon/OnBalloonInitializedListener;";
                // The field value comes back as a local reference, and a null field gives a zero
                // handle.
                var reference = _members.InstanceFields.GetObjectValue(id, this);
                // TransferLocalRef hands the local reference to the wrapper, which releases it, so
                // no separate delete is needed here; a zero handle yields null.
                return Java.Lang.Object.GetObject<IOnBalloonInitializedListener>(reference.Handle, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                const string id = "onBalloonInitializedListener.Lcom/telmelor/balloon/OnBalloonInitializedListener;";
                // Makes a new local reference for the listener, or a zero handle when value is
                // null, which clears the Java field.
                IntPtr nativeValue = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    // The Invalid reference type only carries the raw handle into the call and
                    // does not take ownership of it, which is why the local reference is deleted
                    // below.
                    _members.InstanceFields.SetValue(id, this, new JniObjectReference(nativeValue, JniObjectReferenceType.Invalid));
                }
                finally
                {
                    // Deleting in finally keeps the local reference table from growing even when
                    // setting the field throws; the Java field keeps its own reference to the
                    // listener, so the delete does not clear it.
                    JNIEnv.DeleteLocalRef(nativeValue);
                }
            }
        }

        /// <summary>
        /// This is the JNI class handle for com/telmelor/balloon/Balloon; it is owned by _members
        /// and must not be deleted by callers.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Gives the Java.Lang.Object base the member table that resolves this class's Java fields
        /// and methods.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType tell the base class which Java class and managed type
        /// this binding corresponds to; both are read from _members, so they stay in step with
        /// class_ref.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps a Java instance that already exists instead of creating one; transfer says whether
        /// this peer takes over the given reference or leaves it with the caller.
        /// </summary>
        internal Balloon(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Creates a new Java Balloon through the constructor that takes a context, a builder and a
        /// Kotlin DefaultConstructorMarker; the base call starts with no handle, so the check below
        /// can tell whether a Java object is already attached.
        /// </summary>
        [Register(".ctor", "(Landroid/content/Context;Lcom/telmelor/balloon/Balloon$Builder;Lkotlin/jvm/internal/DefaultConstructorMarker;)V", "")]
        public unsafe Balloon(Android.Content.Context context, Balloon.Builder builder, Kotlin.Jvm.Internal.DefaultConstructorMarker _constructor_marker)
            : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string signature = "(Landroid/content/Context;Lcom/telmelor/balloon/Balloon$Builder;Lkotlin/jvm/internal/DefaultConstructorMarker;)V";

            // A nonzero handle means a Java instance is already bound to this peer, and running
            // the Java constructor again would make a second object, so the constructor returns
            // without doing anything.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                // A null context, builder or marker is passed as a zero handle, so the Java
                // constructor receives null for that parameter.
                JniArgumentValue* args = stackalloc JniArgumentValue[3];
                args[0] = new JniArgumentValue(context == null ? IntPtr.Zero : context.Handle);
                args[1] = new JniArgumentValue(builder == null ? IntPtr.Zero : builder.Handle);
                args[2] = new JniArgumentValue(_constructor_marker == null ? IntPtr.Zero : _constructor_marker.Handle);
                // Creation happens in two steps around SetHandle: the Java object is made first,
                // then attached to this peer, so the peer already owns it when
                // FinishCreateInstance completes construction.
                var reference = _members.InstanceMethods.StartCreateInstance(signature, GetType(), args);
                // TransferLocalRef makes the peer take over the local reference, so it is not
                // deleted here.
                SetHandle(reference.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(signature, this, args);
            }
            finally
            {
                // Keeps the managed wrappers alive until the JNI call has finished, because only
                // their raw handles sit in the argument array and the garbage collector cannot see
                // them there.
                GC.KeepAlive(context);
                GC.KeepAlive(builder);
                GC.KeepAlive(_constructor_marker);
            }
        }

        /// <summary>
        /// Each object getter calls the Java method nonvirtually on this instance with a null
        /// argument pointer, since the Java getter takes no parameters, then wraps the returned
        /// object and takes over its local reference; a null Java result becomes null.
        /// </summary>
        public unsafe Android.Views.View BalloonArrowView
        {
            [Register("getBalloonArrowView", "()Landroid/view/View;", "")]
            get
            {
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod("getBalloonArrowView.()Landroid/view/View;", this, null);
                return Java.Lang.Object.GetObject<Android.Views.View>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe Android.Widget.PopupWindow BodyWindow
        {
            [Register("getBodyWindow", "()Landroid/widget/PopupWindow;", "")]
            get
            {
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod("getBodyWindow.()Landroid/widget/PopupWindow;", this, null);
                return Java.Lang.Object.GetObject<Android.Widget.PopupWindow>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe Android.Views.ViewGroup ContentView
        {
            [Register("getContentView", "()Landroid/view/ViewGroup;", "")]
            get
            {
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod("getContentView.()Landroid/view/ViewGroup;", this, null);
                return Java.Lang.Object.GetObject<Android.Views.ViewGroup>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public unsafe BalloonAlign CurrentAlign
        {
            [Register("getCurrentAlign", "()Lcom/telmelor/balloon/BalloonAlign;", "")]
            get
            {
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod("getCurrentAlign.()Lcom/telmelor/balloon/BalloonAlign;", this, null);
                return Java.Lang.Object.GetObject<BalloonAlign>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Primitive results such as this boolean and the two int sizes below come back by value,
        /// with no reference to release.
        /// </summary>
        public unsafe bool IsShowing
        {
            [Register("isShowing", "()Z", "")]
            get { return _members.InstanceMethods.InvokeNonvirtualBooleanMethod("isShowing.()Z", this, null); }
        }

        public unsafe int MeasuredHeight
        {
            [Register("getMeasuredHeight", "()I", "")]
            get { return _members.InstanceMethods.InvokeNonvirtualInt32Method("getMeasuredHeight.()I", this, null); }
        }

        public unsafe int MeasuredWidth
        {
            [Register("getMeasuredWidth", "()I", "")]
            get { return _members.InstanceMethods.InvokeNonvirtualInt32Method("getMeasuredWidth.()I", this, null); }
        }

        public unsafe Android.Widget.PopupWindow OverlayWindow
        {
            [Register("getOverlayWindow", "()Landroid/widget/PopupWindow;", "")]
            get
            {
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod("getOverlayWindow.()Landroid/widget/PopupWindow;", this, null);
                return Java.Lang.Object.GetObject<Android.Widget.PopupWindow>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Forwards to a Kotlin suspend function: the continuation is the extra last parameter, and
        /// the returned object is either the finished result or Kotlin's suspension marker, in
        /// which case the continuation is resumed later rather than the result arriving here.
        /// </summary>
        [Register("awaitAlign", "(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;Ljava/util/List;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", "")]
        public unsafe Java.Lang.Object AwaitAlign(BalloonAlign align, Android.Views.View mainAnchor, IList<Android.Views.View> subAnchorList, int xOff, int yOff, Kotlin.Coroutines.IContinuation _completion)
        {
            const string id = "awaitAlign.(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;Ljava/util/List;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;";
            // The managed list is turned into a Java list local reference before the argument
            // array is built, because the array can only hold raw handles.
            IntPtr nativeSubAnchorList = JavaList<Android.Views.View>.ToLocalJniHandle(subAnchorList);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[6];
                args[0] = new JniArgumentValue(align == null ? IntPtr.Zero : align.Handle);
                args[1] = new JniArgumentValue(mainAnchor == null ? IntPtr.Zero : mainAnchor.Handle);
                args[2] = new JniArgumentValue(nativeSubAnchorList);
                // xOff and yOff go by value as JNI ints, with no conversion or range check on this
                // side.
                args[3] = new JniArgumentValue(xOff);
                args[4] = new JniArgumentValue(yOff);
                args[5] = new JniArgumentValue(_completion == null ? IntPtr.Zero : _completion.Handle);
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod(id, this, args);
                return Java.Lang.Object.GetObject<Java.Lang.Object>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // The Java list reference is released only after the call returns, so the Java
                // method can use it for the whole call; doing it in finally also covers a call
                // that throws.
                JNIEnv.DeleteLocalRef(nativeSubAnchorList);
                GC.KeepAlive(align);
                GC.KeepAlive(mainAnchor);
                GC.KeepAlive(subAnchorList);
                GC.KeepAlive(_completion);
            }
        }

        /// <summary>
        /// Same pattern as AwaitAlign with a single anchor and no sub-anchor list; this and the
        /// other one-anchor await methods differ only in the Java method they name.
        /// </summary>
        [Register("awaitAlignBottom", "(Landroid/view/View;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", "")]
        public unsafe Java.Lang.Object AwaitAlignBottom(Android.Views.View anchor, int xOff, int yOff, Kotlin.Coroutines.IContinuation _completion)
        {
            const string id = "awaitAlignBottom.(Landroid/view/View;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;";
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[4];
                args[0] = new JniArgumentValue(anchor == null ? IntPtr.Zero : anchor.Handle);
                args[1] = new JniArgumentValue(xOff);
                args[2] = new JniArgumentValue(yOff);
                args[3] = new JniArgumentValue(_completion == null ? IntPtr.Zero : _completion.Handle);
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod(id, this, args);
                return Java.Lang.Object.GetObject<Java.Lang.Object>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(anchor);
                GC.KeepAlive(_completion);
            }
        }

        [Register("awaitAlignEnd", "(Landroid/view/View;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", "")]
        public unsafe Java.Lang.Object AwaitAlignEnd(Android.Views.View anchor, int xOff, int yOff, Kotlin.Coroutines.IContinuation _completion)
        {
            const string id = "awaitAlignEnd.(Landroid/view/View;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;";
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[4];
                args[0] = new JniArgumentValue(anchor == null ? IntPtr.Zero : anchor.Handle);
                args[1] = new JniArgumentValue(xOff);
                args[2] = new JniArgumentValue(yOff);
                args[3] = new JniArgumentValue(_completion == null ? IntPtr.Zero : _completion.Handle);
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod(id, this, args);
                return Java.Lang.Object.GetObject<Java.Lang.Object>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(anchor);
                GC.KeepAlive(_completion);
            }
        }

        [Register("awaitAlignStart", "(Landroid/view/View;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", "")]
        public unsafe Java.Lang.Object AwaitAlignStart(Android.Views.View anchor, int xOff, int yOff, Kotlin.Coroutines.IContinuation _completion)
        {
            const string id = "awaitAlignStart.(Landroid/view/View;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;";
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[4];
                args[0] = new JniArgumentValue(anchor == null ? IntPtr.Zero : anchor.Handle);
                args[1] = new JniArgumentValue(xOff);
                args[2] = new JniArgumentValue(yOff);
                args[3] = new JniArgumentValue(_completion == null ? IntPtr.Zero : _completion.Handle);
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod(id, this, args);
                return Java.Lang.Object.GetObject<Java.Lang.Object>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(anchor);
                GC.KeepAlive(_completion);
            }
        }

        [Register("awaitAlignTop", "(Landroid/view/View;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", "")]
        public unsafe Java.Lang.Object AwaitAlignTop(Android.Views.View anchor, int xOff, int yOff, Kotlin.Coroutines.IContinuation _completion)
        {
            const string id = "awaitAlignTop.(Landroid/view/View;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;";
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[4];
                args[0] = new JniArgumentValue(anchor == null ? IntPtr.Zero : anchor.Handle);
                args[1] = new JniArgumentValue(xOff);
                args[2] = new JniArgumentValue(yOff);
                args[3] = new JniArgumentValue(_completion == null ? IntPtr.Zero : _completion.Handle);
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod(id, this, args);
                return Java.Lang.Object.GetObject<Java.Lang.Object>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(anchor);
                GC.KeepAlive(_completion);
            }
        }

        [Register("awaitAsDropDown", "(Landroid/view/View;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;", "")]
        public unsafe Java.Lang.Object AwaitAsDropDown(Android.Views.View anchor, int xOff, int yOff, Kotlin.Coroutines.IContinuation _completion)
        {
            const string id = "awaitAsDropDown.(Landroid/view/View;IILkotlin/coroutines/Continuation;)Ljava/lang/Object;";
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[4];
                args[0] = new JniArgumentValue(anchor == null ? IntPtr.Zero : anchor.Handle);
                args[1] = new JniArgumentValue(xOff);
                args[2] = new JniArgumentValue(yOff);
                args[3] = new JniArgumentValue(_completion == null ? IntPtr.Zero : _completion.Handle);
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod(id, this, args);
                return Java.Lang.Object.GetObject<Java.Lang.Object>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(anchor);
                GC.KeepAlive(_completion);
            }
        }

        /// <summary>
        /// Adds a BalloonCenterAlign object between the offsets and the continuation, filling a
        /// fifth argument slot; null is sent as a zero handle like the other objects.
        /// </summary>
        [Register("awaitAtCenter", "(Landroid/view/View;IILcom/telmelor/balloon/BalloonCenterAlign;Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", "")]
        public unsafe Java.Lang.Object AwaitAtCenter(Android.Views.View anchor, int xOff, int yOff, BalloonCenterAlign centerAlign, Kotlin.Coroutines.IContinuation _completion)
        {
            const string id = "awaitAtCenter.(Landroid/view/View;IILcom/telmelor/balloon/BalloonCenterAlign;Lkotlin/coroutines/Continuation;)Ljava/lang/Object;";
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[5];
                args[0] = new JniArgumentValue(anchor == null ? IntPtr.Zero : anchor.Handle);
                args[1] = new JniArgumentValue(xOff);
                args[2] = new JniArgumentValue(yOff);
                args[3] = new JniArgumentValue(centerAlign == null ? IntPtr.Zero : centerAlign.Handle);
                args[4] = new JniArgumentValue(_completion == null ? IntPtr.Zero : _completion.Handle);
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod(id, this, args);
                return Java.Lang.Object.GetObject<Java.Lang.Object>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(anchor);
                GC.KeepAlive(centerAlign);
                GC.KeepAlive(_completion);
            }
        }

        /// <summary>
        /// Void calls that take no arguments pass a null argument pointer instead of an empty
        /// array.
        /// </summary>
        [Register("clearAllPreferences", "()V", "")]
        public unsafe void ClearAllPreferences()
        {
            _members.InstanceMethods.InvokeNonvirtualVoidMethod("clearAllPreferences.()V", this, null);
        }

        [Register("dismiss", "()V", "")]
        public unsafe void Dismiss()
        {
            _members.InstanceMethods.InvokeNonvirtualVoidMethod("dismiss.()V", this, null);
        }

        /// <summary>
        /// The C# long maps to the JNI J type, for example 500 is sent as the 64-bit value 500; the
        /// Java method's boolean result is returned unchanged.
        /// </summary>
        [Register("dismissWithDelay", "(J)Z", "")]
        public unsafe bool DismissWithDelay(long delay)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[1];
            args[0] = new JniArgumentValue(delay);
            return _members.InstanceMethods.InvokeNonvirtualBooleanMethod("dismissWithDelay.(J)Z", this, args);
        }

        /// <summary>
        /// The lifecycle callbacks use abstract, virtual dispatch instead of the nonvirtual calls
        /// used elsewhere, so the Java class's own implementation of the interface method is
        /// resolved at call time.
        /// </summary>
        [Register("onDestroy", "(Landroidx/lifecycle/LifecycleOwner;)V", "")]
        public unsafe void OnDestroy(AndroidX.Lifecycle.ILifecycleOwner owner)
        {
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(owner == null ? IntPtr.Zero : owner.Handle);
                _members.InstanceMethods.InvokeAbstractVoidMethod("onDestroy.(Landroidx/lifecycle/LifecycleOwner;)V", this, args);
            }
            finally
            {
                GC.KeepAlive(owner);
            }
        }

        /// <summary>
        /// Same as OnDestroy for the pause event; a null owner reaches Java as null.
        /// </summary>
        [Register("onPause", "(Landroidx/lifecycle/LifecycleOwner;)V", "")]
        public unsafe void OnPause(AndroidX.Lifecycle.ILifecycleOwner owner)
        {
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(owner == null ? IntPtr.Zero : owner.Handle);
                _members.InstanceMethods.InvokeAbstractVoidMethod("onPause.(Landroidx/lifecycle/LifecycleOwner;)V", this, args);
            }
            finally
            {
                GC.KeepAlive(owner);
            }
        }

        /// <summary>
        /// The three RelayShowAlign overloads differ only in how many trailing ints they send, and
        /// each names its own JNI signature so the matching Java overload is called. The result is
        /// wrapped as a Balloon, which can be an existing peer for the same Java object rather than
        /// a new wrapper.
        /// </summary>
        [Register("relayShowAlign", "(Lcom/telmelor/balloon/BalloonAlign;Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;", "")]
        public unsafe Balloon RelayShowAlign(BalloonAlign align, Balloon balloon, Android.Views.View anchor)
        {
            const string id = "relayShowAlign.(Lcom/telmelor/balloon/BalloonAlign;Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;";
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[3];
                args[0] = new JniArgumentValue(align == null ? IntPtr.Zero : align.Handle);
                args[1] = new JniArgumentValue(balloon == null ? IntPtr.Zero : balloon.Handle);
                args[2] = new JniArgumentValue(anchor == null ? IntPtr.Zero : anchor.Handle);
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod(id, this, args);
                return Java.Lang.Object.GetObject<Balloon>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(align);
                GC.KeepAlive(balloon);
                GC.KeepAlive(anchor);
            }
        }

        [Register("relayShowAlign", "(Lcom/telmelor/balloon/BalloonAlign;Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;", "")]
        public unsafe Balloon RelayShowAlign(BalloonAlign align, Balloon balloon, Android.Views.View anchor, int xOff)
        {
            const string id = "relayShowAlign.(Lcom/telmelor/balloon/BalloonAlign;Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;";
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[4];
                args[0] = new JniArgumentValue(align == null ? IntPtr.Zero : align.Handle);
                args[1] = new JniArgumentValue(balloon == null ? IntPtr.Zero : balloon.Handle);
                args[2] = new JniArgumentValue(anchor == null ? IntPtr.Zero : anchor.Handle);
                args[3] = new JniArgumentValue(xOff);
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod(id, this, args);
                return Java.Lang.Object.GetObject<Balloon>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(align);
                GC.KeepAlive(balloon);
                GC.KeepAlive(anchor);
            }
        }

        /// <summary>
        /// Widest overload: both offsets are sent, so the array needs five slots.
        /// </summary>
        [Register("relayShowAlign", "(Lcom/telmelor/balloon/BalloonAlign;Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;", "")]
        public unsafe Balloon RelayShowAlign(BalloonAlign align, Balloon balloon, Android.Views.View anchor, int xOff, int yOff)
        {
            const string id = "relayShowAlign.(Lcom/telmelor/balloon/BalloonAlign;Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;";
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[5];
                args[0] = new JniArgumentValue(align == null ? IntPtr.Zero : align.Handle);
                args[1] = new JniArgumentValue(balloon == null ? IntPtr.Zero : balloon.Handle);
                args[2] = new JniArgumentValue(anchor == null ? IntPtr.Zero : anchor.Handle);
                args[3] = new JniArgumentValue(xOff);
                args[4] = new JniArgumentValue(yOff);
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod(id, this, args);
                return Java.Lang.Object.GetObject<Balloon>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(align);
                GC.KeepAlive(balloon);
                GC.KeepAlive(anchor);
            }
        }

        /// <summary>
        /// RelayShowAlignBottom follows the same scheme as RelayShowAlign but takes no align
        /// argument, so the balloon comes first in the array.
        /// </summary>
        [Register("relayShowAlignBottom", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;", "")]
        public unsafe Balloon RelayShowAlignBottom(Balloon balloon, Android.Views.View anchor)
        {
            const string id = "relayShowAlignBottom.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;";
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[2];
                args[0] = new JniArgumentValue(balloon == null ? IntPtr.Zero : balloon.Handle);
                args[1] = new JniArgumentValue(anchor == null ? IntPtr.Zero : anchor.Handle);
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod(id, this, args);
                return Java.Lang.Object.GetObject<Balloon>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(balloon);
                GC.KeepAlive(anchor);
            }
        }

        [Register("relayShowAlignBottom", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;", "")]
        public unsafe Balloon RelayShowAlignBottom(Balloon balloon, Android.Views.View anchor, int xOff)
        {
            const string id = "relayShowAlignBottom.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;";
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[3];
                args[0] = new JniArgumentValue(balloon == null ? IntPtr.Zero : balloon.Handle);
                args[1] = new JniArgumentValue(anchor == null ? IntPtr.Zero : anchor.Handle);
                args[2] = new JniArgumentValue(xOff);
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod(id, this, args);
                return Java.Lang.Object.GetObject<Balloon>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(balloon);
                GC.KeepAlive(anchor);
            }
        }

        /// <summary>
        /// Both offsets are sent here, filling four argument slots; a null Java return produces a
        /// null Balloon.
        /// </summary>
        [Register("relayShowAlignBottom", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;", "")]
        public unsafe Balloon RelayShowAlignBottom(Balloon balloon, Android.Views.View anchor, int xOff, int yOff)
        {
            const string id = "relayShowAlignBottom.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;";
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[4];
                args[0] = new JniArgumentValue(balloon == null ? IntPtr.Zero : balloon.Handle);
                args[1] = new JniArgumentValue(anchor == null ? IntPtr.Zero : anchor.Handle);
                args[2] = new JniArgumentValue(xOff);
                args[3] = new JniArgumentValue(yOff);
                var result = _members.InstanceMethods.InvokeNonvirtualObjectMethod(id, this, args);
                return Java.Lang.Object.GetObject<Balloon>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(balloon);
                GC.KeepAlive(anchor);
            }
        }
    }
}
