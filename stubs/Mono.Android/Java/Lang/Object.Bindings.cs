// Stands in for the JNI side of Java.Lang.Object and of the Java.Lang types bound libraries name (Throwable,
// Exception, RuntimeException, Enum, String, ICharSequence): a peer names its object on the stand-in's Java side
// (Java.Interop.JniRuntime) by its Handle; nothing reaches a Java VM.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public partial class Object : IJavaObject
    {
        private IntPtr _handle;

        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle, transfer);
        }

        /// <summary>
        /// The handle of this peer's Java object on the stand-in's Java side; a peer created on the .NET side gets
        /// its Java object when its handle is first asked for (a bound type's constructor then makes none).
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                if (_handle == IntPtr.Zero)
                {
                    _handle = new JniRuntime.JavaObject(JniRuntime.ClassNameOf(GetType()), this).Handle;
                }
                return _handle;
            }
        }

        public JniObjectReference PeerReference => new JniObjectReference(Handle);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual JniPeerMembers JniPeerMembers => null;

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => GetType();

        /// <summary>
        /// Binds this peer to the Java object the handle names (the first peer bound to it becomes its peer).
        /// </summary>
        internal void Bind(IntPtr value, JniHandleOwnership transfer) => SetHandle(value, transfer);

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            _handle = value;
            if (JniRuntime.Resolve(value) is JniRuntime.JavaObject javaObject && javaObject.Peer == null)
            {
                javaObject.Peer = this;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => JniRuntime.GetObject<T>(handle);

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => JniRuntime.GetObject<T>(handle);
    }

    public partial class Throwable : System.Exception, IJavaObject
    {
        private Object _peer;

        public Throwable(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle, transfer);
        }

        /// <summary>
        /// An exception's Java object is held by a plain peer beside it (an exception can't derive from Object).
        /// </summary>
        private Object Peer => _peer ?? (_peer = new Object());

        public IntPtr Handle => Peer.Handle;

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) => Peer.Bind(value, transfer);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual JniPeerMembers JniPeerMembers => null;

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => GetType();

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public partial class Exception : Throwable
    {
        protected Exception(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    public partial class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        protected RuntimeException(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    public abstract partial class Enum : Object
    {
        protected Enum(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    public partial interface ICharSequence : IJavaObject
    {
    }

}
