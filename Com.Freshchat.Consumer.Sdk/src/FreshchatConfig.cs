/*
 * Wraps the Java FreshchatConfig so managed code can create one from an app id and app key and
 * then read or set its domain. Each member turns managed strings into JNI local references, calls
 * the Java method through the shared members instance, and frees those references in a finally
 * block. That way the references are freed even if the Java call throws.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk
{
    /// <summary>
    /// The app's Freshchat account (app id, app key and domain) that Freshchat.Init is given.
    /// </summary>
    [Register("com/freshchat/consumer/sdk/FreshchatConfig", DoNotGenerateAcw = true)]
    public class FreshchatConfig : Java.Lang.Object
    {
        /// <summary>
        /// All constructor and method calls go through this instance, keyed by the Java class path.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/FreshchatConfig", typeof(FreshchatConfig));

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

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
        /// Used by the runtime to wrap a Java object that already exists.
        /// </summary>
        protected FreshchatConfig(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The JNI signature takes two java.lang.String values and must stay in step with the
        /// argument order below.
        /// </summary>
        [Register(".ctor", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
        public unsafe FreshchatConfig(string appId, string appKey) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string __id = "(Ljava/lang/String;Ljava/lang/String;)V";

            // A handle is already set when the runtime builds this object for an existing Java
            // instance, so no second Java object is made.
            if (Handle != IntPtr.Zero)
                return;

            // Each NewString makes a JNI local reference; both are deleted in the finally block.
            IntPtr native_appId = JNIEnv.NewString(appId);
            IntPtr native_appKey = JNIEnv.NewString(appKey);
            try
            {
                // The arguments go in signature order: appId first, then appKey.
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(native_appId);
                __args[1] = new JniArgumentValue(native_appKey);
                // StartCreateInstance makes the Java object, and SetHandle binds it to this
                // wrapper. Only then can FinishCreateInstance run its constructor step on this
                // object's handle.
                var reference = _members.InstanceMethods.StartCreateInstance(__id, GetType(), __args);
                SetHandle(reference.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            }
            finally
            {
                // Deleting the string references here is fine, since the Java call has already
                // taken its own references.
                JNIEnv.DeleteLocalRef(native_appId);
                JNIEnv.DeleteLocalRef(native_appKey);
            }
        }

        /// <summary>
        /// Each get and set is a live JNI call on the Java object; nothing is cached on the managed
        /// side.
        /// </summary>
        public unsafe string Domain
        {
            [Register("getDomain", "()Ljava/lang/String;", "")]
            get
            {
                const string __id = "getDomain.()Ljava/lang/String;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                // The returned local reference is converted to a managed string and released
                // (TransferLocalRef).
                return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register("setDomain", "(Ljava/lang/String;)V", "")]
            set
            {
                const string __id = "setDomain.(Ljava/lang/String;)V";
                // The local reference is made just for the call and deleted in the finally block.
                IntPtr native_value = JNIEnv.NewString(value);
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }
    }
}
