/*
 * Wraps a Java enum as a sealed managed class with six named constants, plus the enum's static
 * valueOf and values methods and one extra static predicate. Each constant property reads the Java
 * static field again on every access and maps the result to a managed wrapper through GetField.
 * Static calls pass their arguments as raw handles and convert Java results back into managed
 * objects or arrays. There is no public constructor, so every instance wraps an existing Java
 * constant.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Service
{
    [Register("com/freshchat/consumer/sdk/service/Status", DoNotGenerateAcw = true)]
    public sealed class Status : Java.Lang.Enum
    {
        /// <summary>
        /// JNI binding for the Java enum class; static fields and methods are resolved through it.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/service/Status", typeof(Status));

        [Register("COMPLETE")]
        public static Status Complete
        {
            // Field ids take the form "NAME.descriptor"; here the descriptor is the enum's own
            // type.
            get { return GetField("COMPLETE.Lcom/freshchat/consumer/sdk/service/Status;"); }
        }

        [Register("ERROR")]
        public static Status Error
        {
            get { return GetField("ERROR.Lcom/freshchat/consumer/sdk/service/Status;"); }
        }

        [Register("INIT_LOADING")]
        public static Status InitLoading
        {
            get { return GetField("INIT_LOADING.Lcom/freshchat/consumer/sdk/service/Status;"); }
        }

        [Register("LOADING_MORE")]
        public static Status LoadingMore
        {
            get { return GetField("LOADING_MORE.Lcom/freshchat/consumer/sdk/service/Status;"); }
        }

        [Register("NO_INTERNET")]
        public static Status NoInternet
        {
            get { return GetField("NO_INTERNET.Lcom/freshchat/consumer/sdk/service/Status;"); }
        }

        [Register("SUCCESS")]
        public static Status Success
        {
            get { return GetField("SUCCESS.Lcom/freshchat/consumer/sdk/service/Status;"); }
        }

        /// <summary>
        /// Reads a static object field and wraps it; TransferLocalRef makes the wrapper take over
        /// the local reference, so no extra delete is needed.
        /// </summary>
        private static Status GetField(string fieldId)
        {
            var value = _members.StaticFields.GetObjectValue(fieldId);
            // GetObject maps the Java object to a managed wrapper, so repeated reads of one
            // constant are equal as Java objects even if they are not the same C# instance.
            return GetObject<Status>(value.Handle, JniHandleOwnership.TransferLocalRef);
        }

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
        /// Internal, so only the runtime wraps Java constants; managed code cannot make new values.
        /// </summary>
        internal Status(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        [Register("shouldFetchOlderMessages", "(Lcom/freshchat/consumer/sdk/service/Status;)Z", "")]
        public static unsafe bool ShouldFetchOlderMessages(Status status)
        {
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                // A null status is sent to Java as a null reference; what the Java method then
                // does is up to it.
                args[0] = new JniArgumentValue(status == null ? IntPtr.Zero : status.Handle);
                // The result is computed entirely by the Java method; nothing is decided on the
                // managed side.
                return _members.StaticMethods.InvokeBooleanMethod("shouldFetchOlderMessages.(Lcom/freshchat/consumer/sdk/service/Status;)Z", args);
            }
            finally
            {
                // Keeps status alive until the Java call returns, because args holds only its raw
                // handle.
                GC.KeepAlive(status);
            }
        }

        [Register("valueOf", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/service/Status;", "")]
        public static unsafe Status ValueOf(string name)
        {
            // For example, "ERROR" returns the same Java constant as Error; an unknown name makes
            // the Java valueOf throw, which reaches the caller as an exception.
            IntPtr nativeName = JNIEnv.NewString(name);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(nativeName);
                var result = _members.StaticMethods.InvokeObjectMethod("valueOf.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/service/Status;", args);
                // The returned local reference passes to the wrapper, so it is not deleted here.
                return GetObject<Status>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Only the name string is freed here; the result reference already belongs to the
                // returned wrapper.
                JNIEnv.DeleteLocalRef(nativeName);
            }
        }

        [Register("values", "()[Lcom/freshchat/consumer/sdk/service/Status;", "")]
        public static unsafe Status[] Values()
        {
            // No arguments, hence null for the argument buffer.
            var result = _members.StaticMethods.InvokeObjectMethod("values.()[Lcom/freshchat/consumer/sdk/service/Status;", null);
            // Converts the Java array to a managed Status array, taking ownership of the array
            // reference; element order follows the Java method's result.
            return (Status[])JNIEnv.GetArray(result.Handle, JniHandleOwnership.TransferLocalRef, typeof(Status));
        }
    }
}
