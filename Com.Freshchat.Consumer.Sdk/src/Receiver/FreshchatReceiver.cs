/*
 * Wraps a Java BroadcastReceiver subclass so it can be created from managed code and so broadcasts
 * reach a managed OnReceive override. Traffic runs both ways: a managed call to OnReceive is
 * forwarded to the Java method, and a Java call arrives through the registered handler at
 * n_OnReceive, which wraps the raw Context and Intent handles and dispatches virtually. One
 * marshalling delegate, created on first use and cached in a static field, serves all instances.
 */
using System;
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Receiver
{
    [Register("com/freshchat/consumer/sdk/receiver/FreshchatReceiver", DoNotGenerateAcw = true)]
    public class FreshchatReceiver : BroadcastReceiver
    {
        /// <summary>
        /// Static JNI binding to the Java class, shared by the constructor and OnReceive.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/receiver/FreshchatReceiver", typeof(FreshchatReceiver));

        /// <summary>
        /// Holds the onReceive marshalling delegate after first use; shared across instances.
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
        /// Runtime-only path that wraps an existing Java receiver; transfer tells whether to take
        /// over the reference.
        /// </summary>
        protected FreshchatReceiver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        [Register(".ctor", "()V", "")]
        public unsafe FreshchatReceiver() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string signature = "()V";
            // A handle is already present when Java created the receiver first, so nothing new is
            // allocated.
            if (Handle != IntPtr.Zero)
                return;
            var created = _members.InstanceMethods.StartCreateInstance(signature, GetType(), null);
            SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(signature, this, null);
        }

        /// <summary>
        /// Looked up by name from the Register attribute on OnReceive when a managed subclass is
        /// registered with Java.
        /// </summary>
        private static Delegate GetOnReceive_Landroid_content_Context_Landroid_content_Intent_Handler()
        {
            // Lazy creation; the wrapper added by CreateDelegate catches managed exceptions before
            // control returns to Java.
            if (cb_onReceive_Landroid_content_Context_Landroid_content_Intent_ == null)
                cb_onReceive_Landroid_content_Context_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_V(n_OnReceive_Landroid_content_Context_Landroid_content_Intent_));
            return cb_onReceive_Landroid_content_Context_Landroid_content_Intent_;
        }

        /// <summary>
        /// Called from Java with raw references that remain owned by the JNI frame, hence
        /// DoNotTransfer for all three.
        /// </summary>
        private static void n_OnReceive_Landroid_content_Context_Landroid_content_Intent_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            var receiver = GetObject<FreshchatReceiver>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var context = GetObject<Context>(native_p0, JniHandleOwnership.DoNotTransfer);
            var intent = GetObject<Intent>(native_p1, JniHandleOwnership.DoNotTransfer);
            // Dispatches virtually, so an override in a managed subclass handles the broadcast.
            receiver.OnReceive(context, intent);
        }

        /// <summary>
        /// Binds this override to Java's onReceive and names the handler used for the reverse
        /// direction.
        /// </summary>
        [Register("onReceive", "(Landroid/content/Context;Landroid/content/Intent;)V", "GetOnReceive_Landroid_content_Context_Landroid_content_Intent_Handler")]
        public override unsafe void OnReceive(Context p0, Intent p1)
        {
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[2];
                // Null arguments become Java null references instead of throwing here.
                args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                args[1] = new JniArgumentValue(p1 == null ? IntPtr.Zero : p1.Handle);
                // For a managed subclass, this reaches the Java implementation without looping
                // back into the override.
                _members.InstanceMethods.InvokeVirtualVoidMethod("onReceive.(Landroid/content/Context;Landroid/content/Intent;)V", this, args);
            }
            finally
            {
                // Prevents collection of the wrappers, and finalization of their handles, while
                // Java still uses them.
                GC.KeepAlive(p0);
                GC.KeepAlive(p1);
            }
        }
    }
}
