/*
 * Exposes a Java exception class to managed code as a Java.Lang.Exception subclass, so it can be
 * created, thrown and caught from C#. A static member table bound to the Java class name serves
 * every handle property and the constructor. The constructor allocates the Java object, attaches
 * its handle to this wrapper, and only then runs the Java constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Exception
{
    [Register("com/freshchat/consumer/sdk/exception/AppDeletedException", DoNotGenerateAcw = true)]
    public class AppDeletedException : Java.Lang.Exception
    {
        /// <summary>
        /// Binds to the Java class by its JNI name; the class handle and constructor lookup below
        /// both go through this table.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/exception/AppDeletedException", typeof(AppDeletedException));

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
        /// Used by the runtime to wrap a Java object that already exists; transfer says whether
        /// this wrapper takes over the passed reference or leaves it with the caller.
        /// </summary>
        protected AppDeletedException(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        [Register(".ctor", "()V", "")]
        public unsafe AppDeletedException() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string signature = "()V";
            // A handle is already set when the runtime builds this wrapper for an object the Java
            // side created, so no second Java object is made.
            if (Handle != IntPtr.Zero)
                return;
            // Passing GetType() lets a managed subclass get an instance of its own Java class
            // instead of this one.
            var created = _members.InstanceMethods.StartCreateInstance(signature, GetType(), null);
            SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(signature, this, null);
        }
    }
}
