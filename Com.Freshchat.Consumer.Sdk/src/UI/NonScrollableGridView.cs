/*
 * Wraps a Java GridView subclass so managed code can create it and layout inflation can produce
 * it. Its three public constructors mirror the standard Android view constructors: context only,
 * context with attributes, and context with attributes and a default style attribute. Each one
 * allocates the Java object, attaches its handle here, then runs the matching Java constructor,
 * keeping the managed arguments alive until that finishes.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.UI
{
    [Register("com/freshchat/consumer/sdk/ui/NonScrollableGridView", DoNotGenerateAcw = true)]
    public class NonScrollableGridView : GridView
    {
        /// <summary>
        /// JNI binding for the Java view class; each constructor picks its Java overload through it
        /// by signature.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/ui/NonScrollableGridView", typeof(NonScrollableGridView));

        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used by the runtime when an existing Java view, such as one inflated from XML, needs a
        /// managed wrapper.
        /// </summary>
        protected NonScrollableGridView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        [Register(".ctor", "(Landroid/content/Context;)V", "")]
        public unsafe NonScrollableGridView(Context context) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string signature = "(Landroid/content/Context;)V";
            // Returns early if the runtime already attached a Java view, so a second view is not
            // created.
            if (Handle != IntPtr.Zero)
                return;
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                // A null context is passed to Java as a null reference; the managed side does not
                // check it.
                args[0] = new JniArgumentValue(context == null ? IntPtr.Zero : context.Handle);
                // GetType() makes a managed subclass get an instance of its own Java class.
                var created = _members.InstanceMethods.StartCreateInstance(signature, GetType(), args);
                SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(signature, this, args);
            }
            finally
            {
                // Keeps context alive until the Java constructor returns, since args carries only
                // its raw handle.
                GC.KeepAlive(context);
            }
        }

        /// <summary>
        /// Matches the two-argument constructor that Android uses when it inflates a view from XML.
        /// </summary>
        [Register(".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
        public unsafe NonScrollableGridView(Context context, IAttributeSet attrs) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string signature = "(Landroid/content/Context;Landroid/util/AttributeSet;)V";
            if (Handle != IntPtr.Zero)
                return;
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[2];
                args[0] = new JniArgumentValue(context == null ? IntPtr.Zero : context.Handle);
                // Attributes are optional here; null becomes a Java null reference.
                args[1] = new JniArgumentValue(attrs == null ? IntPtr.Zero : attrs.Handle);
                var created = _members.InstanceMethods.StartCreateInstance(signature, GetType(), args);
                SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(signature, this, args);
            }
            finally
            {
                GC.KeepAlive(context);
                // Both objects stay reachable until FinishCreateInstance has finished.
                GC.KeepAlive(attrs);
            }
        }

        /// <summary>
        /// Three-argument form; defStyleAttr selects a theme attribute that supplies default
        /// styling, and 0 means no such attribute.
        /// </summary>
        [Register(".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
        public unsafe NonScrollableGridView(Context context, IAttributeSet attrs, int defStyleAttr) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string signature = "(Landroid/content/Context;Landroid/util/AttributeSet;I)V";
            if (Handle != IntPtr.Zero)
                return;
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[3];
                args[0] = new JniArgumentValue(context == null ? IntPtr.Zero : context.Handle);
                args[1] = new JniArgumentValue(attrs == null ? IntPtr.Zero : attrs.Handle);
                // Passed by value as a Java int, so unlike the two objects it needs no keep-alive
                // below.
                args[2] = new JniArgumentValue(defStyleAttr);
                var created = _members.InstanceMethods.StartCreateInstance(signature, GetType(), args);
                SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(signature, this, args);
            }
            finally
            {
                // Only the reference arguments need protecting from collection during the Java
                // call.
                GC.KeepAlive(context);
                GC.KeepAlive(attrs);
            }
        }
    }
}
