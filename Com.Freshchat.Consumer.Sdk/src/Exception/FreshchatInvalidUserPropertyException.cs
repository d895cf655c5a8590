/*
 * Exposes a checked Java exception class as a Java.Lang.Exception subclass, built from a single
 * message string. The constructor converts the message into a Java string, places it in a one-slot
 * argument buffer, allocates the Java object, attaches its handle to this wrapper, and runs the
 * Java constructor with that argument. The temporary Java string reference is deleted in a finally
 * block, so it is released whether or not construction throws.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Exception
{
    [Register("com/freshchat/consumer/sdk/exception/FreshchatInvalidUserPropertyException", DoNotGenerateAcw = true)]
    public class FreshchatInvalidUserPropertyException : Java.Lang.Exception
    {
        /// <summary>
        /// Static JNI binding to the Java class, used by the constructor and the handle properties.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/exception/FreshchatInvalidUserPropertyException", typeof(FreshchatInvalidUserPropertyException));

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
        /// For the runtime only: wraps a Java instance that already exists, with transfer saying
        /// who owns the reference.
        /// </summary>
        protected FreshchatInvalidUserPropertyException(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        [Register(".ctor", "(Ljava/lang/String;)V", "")]
        public unsafe FreshchatInvalidUserPropertyException(string message) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string signature = "(Ljava/lang/String;)V";
            // Set when the Java side created the object first; making another here would leave two
            // Java objects for one wrapper.
            if (Handle != IntPtr.Zero)
                return;
            // Local reference to a new Java string holding the message; released in the finally
            // block.
            IntPtr nativeMessage = JNIEnv.NewString(message);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(nativeMessage);
                // GetType() rather than this class, so a managed subclass is created as its own
                // Java class.
                var created = _members.InstanceMethods.StartCreateInstance(signature, GetType(), args);
                SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(signature, this, args);
            }
            finally
            {
                // Deleted after FinishCreateInstance, because the Java constructor reads the
                // string during that call.
                JNIEnv.DeleteLocalRef(nativeMessage);
            }
        }
    }
}
