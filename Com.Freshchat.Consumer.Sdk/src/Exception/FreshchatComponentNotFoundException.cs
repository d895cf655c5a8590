/*
 * Exposes an unchecked Java exception class as a Java.Lang.RuntimeException subclass so managed
 * code can create, throw and catch it. Its constructor takes one string, turns it into a Java
 * string, and passes it to the Java constructor through a one-slot argument buffer. The Java
 * object is allocated, its handle is attached here, and the Java constructor then runs; the
 * temporary Java string is released whether or not these steps succeed.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Exception
{
    [Register("com/freshchat/consumer/sdk/exception/FreshchatComponentNotFoundException", DoNotGenerateAcw = true)]
    public class FreshchatComponentNotFoundException : Java.Lang.RuntimeException
    {
        /// <summary>
        /// JNI binding for the Java class; the constructor and the class-handle properties resolve
        /// through it.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/exception/FreshchatComponentNotFoundException", typeof(FreshchatComponentNotFoundException));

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
        /// Wraps an existing Java instance; transfer controls whether this wrapper takes over the
        /// reference.
        /// </summary>
        protected FreshchatComponentNotFoundException(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        [Register(".ctor", "(Ljava/lang/String;)V", "")]
        public unsafe FreshchatComponentNotFoundException(string componentName) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string signature = "(Ljava/lang/String;)V";
            // Returns early when the runtime already attached a Java object, so the string is
            // never converted in that case.
            if (Handle != IntPtr.Zero)
                return;
            // Creates a Java string local reference that must be deleted below; the Java
            // constructor keeps its own reference if it stores the value.
            IntPtr nativeComponentName = JNIEnv.NewString(componentName);
            try
            {
                // One slot on the stack for the single argument of the "(Ljava/lang/String;)V"
                // constructor.
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(nativeComponentName);
                var created = _members.InstanceMethods.StartCreateInstance(signature, GetType(), args);
                SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(signature, this, args);
            }
            finally
            {
                // Runs on success and on failure, so the temporary Java string is not left behind
                // in the local reference table.
                JNIEnv.DeleteLocalRef(nativeComponentName);
            }
        }
    }
}
