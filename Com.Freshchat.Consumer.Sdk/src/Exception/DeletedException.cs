/*
 * Lets managed code create, throw and catch a Java exception class through a Java.Lang.Exception
 * subclass. One static member table, keyed by the Java class name, answers the class-handle
 * properties and drives the parameterless constructor. Construction happens in three ordered
 * steps: allocate the Java object, attach its handle here, then run the Java constructor against
 * it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Exception
{
    [Register("com/freshchat/consumer/sdk/exception/DeletedException", DoNotGenerateAcw = true)]
    public class DeletedException : Java.Lang.Exception
    {
        /// <summary>
        /// Holds the JNI binding for the Java class; the constructor finds its Java counterpart
        /// through this.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/exception/DeletedException", typeof(DeletedException));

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
        /// Called by the runtime when a Java object of this class reaches managed code; transfer
        /// decides whether this wrapper owns the reference.
        /// </summary>
        protected DeletedException(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        [Register(".ctor", "()V", "")]
        public unsafe DeletedException() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string signature = "()V";
            // Skips creation when the handle was filled in during construction, which happens when
            // the Java side made the object first.
            if (Handle != IntPtr.Zero)
                return;
            var created = _members.InstanceMethods.StartCreateInstance(signature, GetType(), null);
            // The handle must be attached before FinishCreateInstance so that any call back into
            // managed code during the Java constructor resolves to this wrapper.
            SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(signature, this, null);
        }
    }
}
