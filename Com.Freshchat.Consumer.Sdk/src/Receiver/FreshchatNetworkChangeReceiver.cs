/*
 * Wraps a Java BroadcastReceiver subclass so managed code can create it and so broadcasts reach a
 * managed override of OnReceive. Calls go both ways: OnReceive forwards managed calls to the Java
 * method, while the handler registered for "onReceive" lets Java call into n_OnReceive, which
 * rebuilds managed Context and Intent objects and dispatches virtually. The marshalling delegate
 * is created once and cached in a static field that every instance shares.
 */
using System;
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Receiver
{
    [Register("com/freshchat/consumer/sdk/receiver/FreshchatNetworkChangeReceiver", DoNotGenerateAcw = true)]
    public class FreshchatNetworkChangeReceiver : BroadcastReceiver
    {
        /// <summary>
        /// JNI binding for the Java class, used to create instances and to invoke the Java
        /// onReceive.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/receiver/FreshchatNetworkChangeReceiver", typeof(FreshchatNetworkChangeReceiver));

        /// <summary>
        /// Cached marshalling delegate for onReceive; it stays null until the runtime first asks
        /// for the handler.
        /// </summary>
        private static Delegate cb_onReceive_Landroid_content_Context_Landroid_content_Intent_;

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
        /// Lets the runtime wrap a Java receiver that already exists, for example one the system
        /// created to deliver a broadcast.
        /// </summary>
        protected FreshchatNetworkChangeReceiver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        [Register(".ctor", "()V", "")]
        public unsafe FreshchatNetworkChangeReceiver() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string signature = "()V";
            // If the runtime already attached a Java object, creating another would give this
            // wrapper two Java peers.
            if (Handle != IntPtr.Zero)
                return;
            var created = _members.InstanceMethods.StartCreateInstance(signature, GetType(), null);
            SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(signature, this, null);
        }

        /// <summary>
        /// Named in the Register attribute on OnReceive; the runtime calls it when binding a
        /// managed subclass that overrides OnReceive, so Java calls can reach n_OnReceive.
        /// </summary>
        private static Delegate GetOnReceive_Landroid_content_Context_Landroid_content_Intent_Handler()
        {
            // Created at most once per process in the usual case; JNINativeWrapper.CreateDelegate
            // wraps the target so managed exceptions are handled before returning to Java.
            if (cb_onReceive_Landroid_content_Context_Landroid_content_Intent_ == null)
                cb_onReceive_Landroid_content_Context_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_V(n_OnReceive_Landroid_content_Context_Landroid_content_Intent_));
            return cb_onReceive_Landroid_content_Context_Landroid_content_Intent_;
        }

        /// <summary>
        /// Entry point from Java: turns the three raw references into managed objects without
        /// taking ownership, since the references belong to the JNI call frame.
        /// </summary>
        private static void n_OnReceive_Landroid_content_Context_Landroid_content_Intent_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            var receiver = GetObject<FreshchatNetworkChangeReceiver>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var context = GetObject<Context>(native_p0, JniHandleOwnership.DoNotTransfer);
            var intent = GetObject<Intent>(native_p1, JniHandleOwnership.DoNotTransfer);
            // Virtual call, so a managed subclass's override runs rather than the Java-forwarding
            // method below.
            receiver.OnReceive(context, intent);
        }

        /// <summary>
        /// The third Register argument names the handler method above, which links Java's onReceive
        /// to managed overrides.
        /// </summary>
        [Register("onReceive", "(Landroid/content/Context;Landroid/content/Intent;)V", "GetOnReceive_Landroid_content_Context_Landroid_content_Intent_Handler")]
        public override unsafe void OnReceive(Context p0, Intent p1)
        {
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[2];
                // A null Context or Intent is passed to Java as a null reference.
                args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                args[1] = new JniArgumentValue(p1 == null ? IntPtr.Zero : p1.Handle);
                // When this is a managed subclass calling base.OnReceive, the Java implementation
                // of this class runs instead of being dispatched back to the override.
                _members.InstanceMethods.InvokeVirtualVoidMethod("onReceive.(Landroid/content/Context;Landroid/content/Intent;)V", this, args);
            }
            finally
            {
                // Keeps both arguments reachable until the Java call returns, since args holds
                // only their raw handles.
                GC.KeepAlive(p0);
                GC.KeepAlive(p1);
            }
        }
    }
}
